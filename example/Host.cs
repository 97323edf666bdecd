/*
 * Turns each typed command line into a UI touch, a key press or a stretch of engine frames, then
 * renders the loaded scene as text. Execute splits the line into a command word and one argument
 * and dispatches on the word. The cell and click commands go through Click, which refuses any
 * object that Reaches says a touch could not hit, then sends the press and click messages and
 * advances one frame. Every action ends in Wait, which runs StandInEngine for that many seconds.
 * Screen reads the board cells, labels and named panels afresh on each call, so it reflects
 * whatever the last command changed.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;

// The host's part of Unity for the example: typed commands become touches, keys and frames, and the
// screen is shown as text.
public static class Host
{
    // Online, frames keep pace with the clock, so that two processes play in step.
    public static bool realTime;

    /// <summary>
    /// Screen lists these panels under "showing" when GameObject.Find locates them; Find only
    /// returns active objects, so a deactivated panel drops out of the list.
    /// </summary>
    static readonly string[] panels = { "ConfirmPanel", "ResultPanel", "MatchResultPanel", "AdMoviePanel", "TUBlockBox" };

    // Runs one command; returns what the host has to say about it, or null.
    public static string Execute(string line)
    {
        // Splits into at most two pieces, so everything after the first space, inner spaces
        // included, stays in arg; e.g. "click ConfirmYesButton" gives ["click",
        // "ConfirmYesButton"].
        string[] parts = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        string arg = parts.Length > 1 ? parts[1].Trim() : "";
        // A blank line has no parts and is ignored silently, with no frame run.
        if (parts.Length == 0) return null;
        switch (parts[0])
        {
            case "cell":
                // Cells are matched by blockIndex written as text, so "cell 7" finds the
                // ControlBlock whose blockIndex is 7; with no match FirstOrDefault gives null.
                ControlBlock cb = UnityEngine.Object.FindObjectsOfType<ControlBlock>().FirstOrDefault(b => b.blockIndex.ToString() == arg);
                return cb == null ? "there is no cell " + arg : Click(cb.gameObject);
            case "click":
                GameObject go = GameObject.Find(arg);
                return go == null ? "there is no active object named " + arg : Click(go);
            case "key":
                // One frame follows the key press, as with a click.
                StandInEngine.PressKey(arg);
                Wait(StandInEngine.FrameSeconds);
                return null;
            case "wait":
                double seconds;
                // Seconds parse with the invariant culture, so "0.5" works whatever the machine's
                // locale; a bad number runs no frames.
                if (!double.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) return "wait takes seconds";
                Wait(seconds);
                return null;
            default:
                return "unknown command: " + line.Trim();
        }
    }

    // A touch: OnPress(true), OnPress(false) and OnClick, then the frame in which it happens.
    public static string Click(GameObject go)
    {
        // Checked before any message goes out, so an unreachable object receives nothing and no
        // frame runs.
        if (!Reaches(go)) return "the click reaches nothing: " + go.name;
        // Press, release, then click, in the order a tap produces them; each SendMessage reaches
        // the same-named method on the object's components, such as ControlBlock.OnClick.
        go.SendMessage("OnPress", true);
        go.SendMessage("OnPress", false);
        go.SendMessage("OnClick");
        Wait(StandInEngine.FrameSeconds);
        return null;
    }

    // The UI is touched when shown; the board only through both camera inputs, with no touch block box
    // in front and the object's collider on.
    static bool Reaches(GameObject go)
    {
        Transform root = go.transform;
        while (root.parent != null) root = root.parent;
        // Objects under UI Root count as touchable whenever they are active in the hierarchy, with
        // no camera or collider check.
        if (root.name == "UI Root") return go.activeInHierarchy;
        Camera cam = Camera.main;
        BoxCollider collider = go.GetComponent<BoxCollider>();
        // A board object needs both camera components enabled, no TUBlockBox to be found and an
        // enabled BoxCollider; LevelScene builds TUBlockBox, so board clicks fail while it is
        // present.
        return cam != null && cam.GetComponent<UICamera>().enabled && cam.GetComponent<tk2dUICamera>().enabled
            && GameObject.Find("TUBlockBox") == null && collider != null && collider.enabled;
    }

    static void Wait(double seconds)
    {
        // When realTime is set, the callback sleeps one frame's length so frames keep pace with
        // the clock; offline it passes null and frames run as fast as they can.
        StandInEngine.Run(seconds, realTime ? () => Thread.Sleep(TimeSpan.FromSeconds(StandInEngine.FrameSeconds)) : (Action)null);
    }

    public static string Screen()
    {
        var sb = new StringBuilder();
        sb.AppendLine("== " + StandInEngine.SceneName + " ==");
        // Sorting by blockIndex puts cells in row order, so index r*w+c is row r, column c.
        var cells = UnityEngine.Object.FindObjectsOfType<ControlBlock>().OrderBy(b => b.blockIndex).ToArray();
        var opCells = UnityEngine.Object.FindObjectsOfType<ControlOpponentBlock>().OrderBy(b => b.blockIndex).ToArray();
        int w = FWUtilizeInformation.gameBoardWidth;
        if (cells.Length > 0)
        {
            sb.AppendLine("your board (a row starts at the cell index shown; * marked):");
            // Rows print from the highest down so row 0 ends at the bottom; e.g. with w=5 and 25
            // cells, rows start at 20, 15, 10, 5, 0. Cells beyond a whole number of rows are not
            // printed.
            for (int r = cells.Length / w - 1; r >= 0; r--)
            {
                sb.Append(string.Format("{0,4} |", r * w));
                for (int c = 0; c < w; c++)
                {
                    ControlBlock b = cells[r * w + c];
                    // A star marks a cell whose collider is off and an empty number shows as a
                    // dot; each cell takes four characters.
                    sb.Append((b.bcr.enabled ? "  " : " *") + (b.tmPro.text == "" ? "." : b.tmPro.text).PadLeft(2));
                }
                sb.AppendLine();
            }
        }
        if (opCells.Length > 0)
        {
            sb.AppendLine("opponent board (? hidden):");
            for (int r = opCells.Length / w - 1; r >= 0; r--)
            {
                sb.Append("     |");
                for (int c = 0; c < w; c++)
                {
                    ControlOpponentBlock b = opCells[r * w + c];
                    // Here the star means openFlag is set, and an empty number shows as a question
                    // mark.
                    sb.Append((b.openFlag ? " *" : "  ") + (b.tmPro.text == "" ? "?" : b.tmPro.text).PadLeft(2));
                }
                sb.AppendLine();
            }
        }
        foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>()) sb.AppendLine(label.name + ": " + label.text);
        // MatchResultPanel also names which of its three result labels are active, e.g.
        // "MatchResultPanel (MRWin)".
        var shown = panels.Where(p => GameObject.Find(p) != null).Select(p => p != "MatchResultPanel" ? p
            : p + " (" + string.Join(", ", new[] { "MRWin", "MRLose", "MRDraw" }.Where(m => GameObject.Find(m) != null)) + ")");
        sb.AppendLine("showing: " + string.Join(", ", shown));
        return sb.ToString();
    }
}
