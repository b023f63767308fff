/*
 * Destroys its own game object destroyTime seconds after Start, 5 by default. Update does nothing.
 */
using System;
using UnityEngine;
using UnityScript;
using UnityScript.Lang;
using Boo.Lang;
using Boo.Lang.Runtime;


[System.Serializable]
public class destroyThisTimed : MonoBehaviour
{
	public float destroyTime = 5;
	public virtual void Start()
	{
		UnityEngine.Object.Destroy(this.gameObject, destroyTime);
	}
	
	public virtual void Update()
	{
	}
}
