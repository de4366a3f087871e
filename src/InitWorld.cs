/*
 * Creates one copy of the World prefab when the scene starts.
 */
using UnityEngine;

public class InitWorld : MonoBehaviour {

    public GameObject World;

	void Start () {
        Instantiate(World);
    }
}
