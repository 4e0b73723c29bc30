/*
 * Returns a stored object by index, or null when the index is out of range. GetRandom picks a
 * uniform index, so an empty array yields null.
 */
using System;
using UnityEngine;

	
public class RandomFactory : MonoBehaviour {
	public GameObject[] Objects;
	
	public GameObject Get(int i){
		if(i >=0 && i < Objects.Length){
			return Objects[i];
		}
		
		return null;
	}
	
	public GameObject GetRandom(){
		return Get(UnityEngine.Random.Range(0, Objects.Length));
	}
}
