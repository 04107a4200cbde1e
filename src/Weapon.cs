/*
 * Tags a weapon model with its TypeWeapon and a one-hand flag.
 */
using UnityEngine;

public class Weapon : MonoBehaviour {

	public TypeWeapon typeWeapon;
    public bool IsOneHandWeapon;
}
