/*
 * Destroys its game object viewSecond seconds after Start, using a coroutine started by name. With
 * the default of 3.0, the object lasts three seconds.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// このスクリプトが貼付けられたゲームオブジェクトは指定時間後に消滅する
/// </summary>
public class FWDestroyObjectAfterTime : MonoBehaviour
{
	public float viewSecond = 3.0f; // 画面展開秒数	

	void Start ()
	{
		StartCoroutine ("DestroyObjectInCoroutine");
	}

	IEnumerator DestroyObjectInCoroutine ()
	{
		yield return new WaitForSeconds (viewSecond);
		Destroy (this.gameObject);
	}
}
