/*
 * Holds a pickup's position in ResourcesController.Resources, assigned during Init.
 */
using UnityEngine;

public class ResourceIndex : MonoBehaviour {

    public int index;

}
