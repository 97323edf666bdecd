// 対戦の進行状態
public enum OnlineStateEnum
{
	/// <summary>
	/// This order sets the byte values sent between players, with Loading as 0.
	/// </summary>
	Loading,
	StandBy,
	Ready,
	InGame,
	WaitTurn,
	Win,
	Lose,
	Draw,
	RequestRematch,
	ReceiveRequest,
	PlayerGetOut
}
