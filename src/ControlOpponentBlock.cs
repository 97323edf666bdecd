/*
 * Holds an opponent cell's index, number and open flag; Awake takes the TextMeshPro from the first
 * child along with the sprite, and AnimateClickBlock briefly punches its scale.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;

// 相手のボードのブロック

public class ControlOpponentBlock : MonoBehaviour
{
	[System.NonSerialized]
	public byte blockIndex;
	[System.NonSerialized]
	public string blockNumber;
	[System.NonSerialized]
	public bool openFlag;
	[System.NonSerialized]
	public TextMeshPro tmPro;
	[System.NonSerialized]
	public tk2dSprite tks;

	void Awake ()
	{
		tmPro = transform.GetChild (0).GetComponent<TextMeshPro> ();
		tks = GetComponent<tk2dSprite> ();
	}

	public void AnimateClickBlock ()
	{
		transform.DOPunchScale (new Vector3 (0.1f, 0.1f, 0f), 0.3f);
	}
}
