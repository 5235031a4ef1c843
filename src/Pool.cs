/*
 * Keeps prebuilt soldier objects in three lists chosen by PoolType. Init creates size copies of a
 * prefab at an off-screen position under a root and files each one through Release, with Ready
 * false until all are made. Get and GetSoldier hand out the oldest entry first and return null
 * when the list is empty. RandomChange is a serializable value holding random x, y and t values
 * and a direction.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Pool {
	public const long SIZE = 400;

	private bool isReady = false;
	private Vector3 defPos = new Vector3 (-1000, -1000, 0);

	private List<SoldierAI> soldiers = new List<SoldierAI> ();
	private List<GameObject> soldierLeft = new List<GameObject> ();
	private List<GameObject> soldierRight = new List<GameObject> ();

	public bool Ready { get { return isReady; } set { isReady = value; } }

	public void Init(PoolType type, int size, GameObject pref, Transform poolRoot) {
		Ready = false;
		for (int i=0; i<size; i++) {
			GameObject obj = UnityEngine.Object.Instantiate (pref, defPos, Quaternion.Euler(0f, 0f, 0f)) as GameObject;
			obj.transform.parent = poolRoot;
			// Release chooses the list from the type, so a type other than the three adds nothing
			// to any list.
			Release (type, obj);
		}
		Ready = true;
	}

	public SoldierAI GetSoldier() {
		if (soldiers.Count > 0) {
			SoldierAI obj = soldiers [0];
			soldiers.RemoveAt (0);
			return obj;
		}
		return null;
	}
	
	public GameObject Get(PoolType type) {
		if (type == PoolType.SOLDIER_LEFT) {
			if (soldierLeft.Count > 0) {
				GameObject obj = soldierLeft [0];
				soldierLeft.RemoveAt (0);
				return obj;
			}
			return null;
		} else if (type == PoolType.SOLDIER_RIGHT) {
			if (soldierRight.Count > 0) {
				GameObject obj = soldierRight [0];
				soldierRight.RemoveAt (0);
				return obj;
			}
			return null;
		} else {
			return null;
		}
	}
	
	public void Release(PoolType type, GameObject obj) {
		obj.transform.localPosition = defPos;
		// SOLDIER entries are stored as their SoldierAI component and read back only by
		// GetSoldier; Get returns null for that type.
		if (type == PoolType.SOLDIER) {
			SoldierAI soldier = obj.GetComponent<SoldierAI> ();
			soldiers.Add (soldier);
		} else if (type == PoolType.SOLDIER_LEFT) {
			soldierLeft.Add (obj);
		} else if (type == PoolType.SOLDIER_RIGHT) {
			soldierRight.Add (obj);
		}
	}
}

[Serializable]
public struct RandomChange {
	public float RandomX;
	public float RandomY;
	public float RandomT;
	public Vector3 Direction;
	
	public RandomChange(float x, float y, float t, Vector3 d) {
		RandomX = x;
		RandomY = y;
		RandomT = t;
		Direction = d;
	}
}
