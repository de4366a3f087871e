/*
 * Switches on one random vehicle model for an opponent and hands its FloatingOnTheWaves to
 * SetTarg; models past index 5 get a wider agent radius.
 */
using UnityEngine;

public class EnemyBikeActivator : MonoBehaviour {

    public GameObject[] AvailableVehicles;

    SetTarg setTarg;
    void Awake()
    {
        setTarg = GetComponent<SetTarg>();
        int id = Random.Range(0, AvailableVehicles.Length);
        AvailableVehicles[id].SetActive(true);
        setTarg.floatingOnTheWaves = AvailableVehicles[id].GetComponent<FloatingOnTheWaves>();
        if(id>5)
        {
            GetComponent<UnityEngine.AI.NavMeshAgent>().radius = 2.8f;
        }
    }
 }
