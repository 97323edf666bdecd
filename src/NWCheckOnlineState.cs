/*
 * Keeps the player's and the opponent's progress states and reacts when they change. Start enters
 * StandBy, starts the ready-go sequence and, in a computer game or on the online master client,
 * runs InitMasterOnline. SetMeProgressState updates the instruction and turn sign and, when
 * online, sends the new state to the other player. There ReceiveOpProgressState stores it as opPs
 * and has ManageLevelPlay check both states.
 */
using UnityEngine;

// 自分と相手の進行状態を管理し、オンラインでは自分の状態を相手に伝える

public class NWCheckOnlineState : MonoBehaviour
{
	[System.NonSerialized]
	public OnlineStateEnum mePs;
	[System.NonSerialized]
	public OnlineStateEnum opPs;

	private ManageLevelPlay mlp;
	private ManageMatchGui mmgi;
	private PhotonView ptv;

	void Awake ()
	{
		mlp = GetComponent<ManageLevelPlay> ();
		mmgi = GetComponent<ManageMatchGui> ();
		ptv = GetComponent<PhotonView> ();
	}

	void Start ()
	{
		// 数字入力フェーズ
		SetMeProgressState (OnlineStateEnum.StandBy, false);
		mlp.StartCoroutine (mlp.StartReadyGo (0.5f));

		// コンピューター対戦又はマスタークライアントが色を決める
		if (FWUtilizeInformation.isOnOffline != 2 || PhotonNetwork.isMasterClient) {
			mlp.InitMasterOnline ();
		}
	}

	public void SetMeProgressState (OnlineStateEnum pPs, bool pSend)
	{
		mePs = pPs;
		mmgi.ViewMNInstruction (pPs);
		if (pPs == OnlineStateEnum.InGame || pPs == OnlineStateEnum.WaitTurn) {
			mmgi.ShowMNTurnSignSprite ();
			mmgi.SetMNTurnSignSpritePosition (pPs);
		}

		if (pSend && FWUtilizeInformation.isOnOffline == 2) {
			// The state travels as a byte and is cast back on arrival; Others means it is only
			// sent and not run here.
			ptv.RPC ("ReceiveOpProgressState", PhotonTargets.Others, (byte)pPs);
		}
	}

	[PunRPC]
	void ReceiveOpProgressState (byte pPs)
	{
		SetOpProgressState ((OnlineStateEnum)pPs, true);
	}

	public void SetOpProgressState (OnlineStateEnum pPs, bool pCheck)
	{
		opPs = pPs;
		if (pCheck) {
			mlp.CheckProgressState ();
		}
	}
}
