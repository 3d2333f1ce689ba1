// Stand-in for the car plug-in's on-screen pedals (RCC_MobileButtons), which this project points at
// its own CarDrive. The host sets the pedal and steering states; while a car is set, each frame feeds them to it.
using UnityEngine;

public class RCC_MobileButtons : MonoBehaviour
{
    public CarDrive carControllers;
    public float gasInput;
    public float brakeInput;
    public float steerInput;
    public float handbrakeInput;

    void Update()
    {
        if (carControllers == null) return;
        carControllers.motorInput = gasInput;
        // CarDrive negates the brake, so a pressed pedal is fed as a negative value.
        carControllers.BrakeInput = -brakeInput;
        carControllers.SteerInput = steerInput;
        carControllers.handbrakeInput = handbrakeInput;
    }
}
