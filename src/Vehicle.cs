/*
 * Holds one vehicle's name, purchase cost and four base stat levels; MenuManager seeds these
 * levels into PlayerPrefs and caps each upgrade at its base plus 3.
 */
using UnityEngine;

public class Vehicle
{

    public string Name;
    
    public int Cost;

    public float MaxSpeed;
    
    public float Acceleration;
    
    public float Turning;

    public float TurboCapacity;
    public Vehicle(string name, int cost, float maxSpeed, float acceleration, float turning, float turboCapacity)
    {
        Name = name;
        Cost = cost;
        MaxSpeed = maxSpeed;
        Acceleration = acceleration;
        Turning = turning;
        TurboCapacity = turboCapacity;
    }
}
