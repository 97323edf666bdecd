/*
 * A cell of the player's own board that routes each click by the player's current state in
 * NWCheckOnlineState. During StandBy the cell's text goes to InsertProcessNumber; during InGame it
 * goes to ClickBlock, by RPC when isOnOffline is 2 and directly otherwise. In any other state a
 * click does nothing. Awake takes every reference, so LevelManager and the numbered first child
 * must exist by then.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;

// 自分のボードのブロック

public class ControlBlock : MonoBehaviour
{
	[System.NonSerialized]
	public byte blockIndex;
	[System.NonSerialized]
	public TextMeshPro tmPro;
	[System.NonSerialized]
	public BoxCollider bcr;
	[System.NonSerialized]
	public tk2dSprite t2s;

	private ManageLevelPlay mlp;
	private NWCheckOnlineState ncos;

	void Awake ()
	{
		tmPro = transform.GetChild (0).GetComponent<TextMeshPro> ();
		bcr = GetComponent<BoxCollider> ();
		t2s = GetComponent<tk2dSprite> ();
		mlp = GameObject.Find ("LevelManager").GetComponent<ManageLevelPlay> ();
		ncos = GameObject.Find ("LevelManager").GetComponent<NWCheckOnlineState> ();
	}

	void OnClick ()
	{
		if (ncos.mePs == OnlineStateEnum.StandBy) {  // 数字入力
			mlp.InsertProcessNumber (tmPro);
		} else if (ncos.mePs == OnlineStateEnum.InGame) {  // 自分のターン
			if (FWUtilizeInformation.isOnOffline == 2) {
				// With PhotonTargets.All, ClickBlock runs here at once and is also sent to the
				// other player.
				mlp.ptv.RPC ("ClickBlock", PhotonTargets.All, tmPro.text);
			} else {
				mlp.ClickBlock (tmPro.text);
			}
		}
	}

	public void AnimateClickBlock ()
	{
		transform.DOPunchScale (new Vector3 (0.1f, 0.1f, 0f), 0.3f);
	}
}
