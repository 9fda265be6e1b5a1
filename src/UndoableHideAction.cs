/*
 * Declares a serializable Unity component whose constructor, Start, Update and Main all do
 * nothing.
 */
using UnityEngine;

[System.Serializable]
public class UndoableHideAction : MonoBehaviour {
	public UndoableHideAction () {
	}
	
	public virtual void Start () {
	
	}
	
	public virtual void Update () {
	
	}
	
	public virtual void Main () {
	}
}
