using System;
using UnityEngine;

// The example host: loads the LevelScene as Unity would and plays it from commands typed one a line.
// Options stand for what the earlier scenes leave behind.
int level = 1;
bool online = false, signedIn = false;
string prefs = null;
for (int i = 0; i < args.Length; i++)
{
    switch (args[i])
    {
        case "--level": level = int.Parse(args[++i]); break;
        case "--online": online = true; break;
        case "--signed-in": signedIn = true; break;
        case "--prefs": prefs = args[++i]; break;
        case "--seed": UnityEngine.Random.InitState(int.Parse(args[++i])); break;
        default:
            Console.Error.WriteLine("usage: [--level 1-3] [--online] [--signed-in] [--prefs FILE] [--seed N]");
            return 1;
    }
}
if (level < 1 || level > FWUtilizeInformation.maxLevelNumber)
{
    Console.Error.WriteLine("--level takes 1 to " + FWUtilizeInformation.maxLevelNumber);
    return 1;
}
if (prefs != null) StandInEngine.UsePrefsFile(prefs);
FWUtilizeInformation.loadedLevelNumber = level;
FWUtilizeInformation.isOnOffline = online ? 2 : 1;
FWUtilizeInformation.logInGooglePlayService = signedIn;
if (online)
{
    // The lobby: the level loads once both players are in the room.
    Console.WriteLine(PhotonNetwork.isMasterClient ? "master client" : "second player");
    Host.realTime = true;
}

Console.WriteLine("commands: cell I | click NAME | key K | wait S | quit");
LevelScene.Register();
StandInEngine.LoadScene("LevelScene");
Console.Write(Host.Screen());
string line;
while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
{
    try
    {
        string said = Host.Execute(line);
        if (said != null) Console.WriteLine(said);
    }
    catch (Exception e)
    {
        Console.WriteLine("script error: " + e);
    }
    Console.Write(Host.Screen());
}
return 0;
