/*
 * A MonoBehaviour whose Start and Update have empty bodies.
 */
using UnityEngine;


[System.Serializable]
public class BinaryFind : MonoBehaviour{
	
	public virtual void  Start (){
	}
	
	public virtual void  Update (){
	}
}
