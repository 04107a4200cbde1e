/*
 * Shows or hides a window by activating or deactivating its game object.
 */
using UnityEngine;


public class BaseWindow : MonoBehaviour {
	public virtual void ShowWindow(){//показывает окно
		gameObject.SetActive(true);
	}
	public virtual void CloseWindow(){//закрывает окно
		gameObject.SetActive(false);
	}
}
