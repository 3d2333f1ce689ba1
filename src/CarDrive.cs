/*
 * Drives a four-wheel WheelCollider car from its public input fields and keeps networked copies in
 * step. Each frame Update sets the engine sound from speed, gives motor torque to the rear wheels
 * (and the front ones when Awd is set) below a speed cap, applies foot brake or handbrake torque,
 * and steers the front wheels. The owning client streams its inputs, shift and pose through
 * OnPhotonSerializeView. Other clients feed the received inputs to their own wheels and pull the
 * transform toward the received pose. CarGround on the same object supplies the Exploded flag
 * checked here and writes handbrakeInput.
 */
using UnityEngine;

public class CarDrive : Photon.MonoBehaviour
{

 public WheelCollider FL;
public WheelCollider FR;
public WheelCollider RL;
public WheelCollider RR;
public Transform FLp;
public Transform FRp;
public Transform RLp;
public Transform RRp;

public float motorInput;
public float BrakeInput;
public float SteerInput;
public float EnginePower;
public float BrakePower;
public float SteerAngle;
public bool Awd;
/// <summary>
/// Multiplies rear-wheel torque only; front torque under Awd ignores it.
/// </summary>
public float shift;
public Transform Com;
public float maxSpeed;
Rigidbody rb;
/// <summary>
/// Latest position received from the owner, used only on clients that do not own this view; rot
/// below plays the same role for rotation.
/// </summary>
Vector3 pos;
Quaternion rot;
public float handbrakeInput;
AudioSource As;
public Transform CoverPos;
CarGround myground;
    // Use this for initialization
    void Start ()
    {
        //shifter 1 normal, 2 down shift speed reservative, 3 up shift speed accelerative
        shift = 1;
        // Moves the rigidbody's centre of mass to the Com marker's local position, so Com must be
        // assigned before Start runs.
        GetComponent<Rigidbody>().centerOfMass = Com.localPosition;
        myground=GetComponent<CarGround>();
        if(!rb)
        {
            rb=GetComponent<Rigidbody>();
        }
        As = GetComponent<AudioSource>();
    }


    // Update is called once per frame
    void Update ()
    {
        if(!myground.Exploded)
        {
        // Speed in m/s times 3.2 is compared with maxSpeed throughout. Example: maxSpeed 100 and
        // 10 m/s give volume 0.1 + 32/100 = 0.42 and pitch 1 + 32/200 = 1.16. This is skipped
        // after an explosion, so the values set in explodeCar stay.
        As.volume=0.1f+((rb.velocity.magnitude*3.2f)/maxSpeed);
        As.pitch=1+((rb.velocity.magnitude*3.2f)/(maxSpeed*2));
        }
        // At or above the cap every wheel's motor torque is zeroed. Below it with Awd off, the
        // front wheels keep the torque they last had, which is zero once the cap has been reached.
        if(rb.velocity.magnitude*3.2<maxSpeed)
        {
        // Example: EnginePower 1000, motorInput 1, shift 2 and deltaTime 0.02 give 40 on each rear
        // wheel.
        RL.motorTorque = (((EnginePower*motorInput)*shift) * Time.deltaTime);
		RR.motorTorque = (((EnginePower*motorInput)*shift) * Time.deltaTime);
            if(Awd)
            {
                FL.motorTorque = ((EnginePower*motorInput) * Time.deltaTime);
		        FR.motorTorque = ((EnginePower*motorInput) * Time.deltaTime);
            }
        }
        else
        {            
            RL.motorTorque=0;
            RR.motorTorque=0;
            FL.motorTorque=0;
            FR.motorTorque=0;
        }

        // Any nonzero handbrakeInput replaces the foot brake on all four wheels with
        // BrakePower*handbrakeInput*10. CarGround holds it at 1 while nobody drives.
        if(handbrakeInput==0)
        {
		// The sign flip means a negative BrakeInput gives a positive brake torque. For example,
		// BrakePower 500, BrakeInput -1 and deltaTime 0.02 give 10.
		RL.brakeTorque = ((BrakePower*BrakeInput)*-1) * Time.deltaTime;
		RR.brakeTorque = ((BrakePower*BrakeInput)*-1) * Time.deltaTime;
        FL.brakeTorque = ((BrakePower*BrakeInput)*-1) * Time.deltaTime;
		FR.brakeTorque = ((BrakePower*BrakeInput)*-1) * Time.deltaTime;
        }
        else
        {
        RL.brakeTorque = ((BrakePower*handbrakeInput)*10) * Time.deltaTime;
		RR.brakeTorque = ((BrakePower*handbrakeInput)*10) * Time.deltaTime;
        FL.brakeTorque = ((BrakePower*handbrakeInput)*10) * Time.deltaTime;
		FR.brakeTorque = ((BrakePower*handbrakeInput)*10) * Time.deltaTime;
        }

		FL.steerAngle = SteerInput*SteerAngle;
        FR.steerAngle = SteerInput*SteerAngle;

        // Non-owners ease toward the received pose when close and snap when far. Under 3 units or
        // 10 degrees they interpolate by a fraction deltaTime per frame; beyond that they jump.
        if(!photonView.isMine)
        {
         if(Vector3.Distance(transform.position,pos)<3)
         {
           transform.position =Vector3.Lerp(transform.position,pos,Time.deltaTime);   
         }
         else
         {
            transform.position=pos;
         }
         if(Quaternion.Angle(transform.rotation,rot)<10)
         {
           transform.rotation =Quaternion.Slerp(transform.rotation,rot,Time.deltaTime);   
         }
         else
         {
            transform.rotation=rot;
         }
        }
    }

    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info) {
        if (stream.isWriting)
        {
            // The receiving branch reads values in exactly this order, so both lists must change
            // together.
            stream.SendNext(motorInput);
            stream.SendNext(BrakeInput);
            stream.SendNext(SteerInput);
            stream.SendNext(shift);
            stream.SendNext(transform.position);
            stream.SendNext(transform.rotation);
        }
        else
        {
            motorInput = (float)stream.ReceiveNext();
            BrakeInput = (float)stream.ReceiveNext();
            SteerInput = (float)stream.ReceiveNext();
            shift = (float)stream.ReceiveNext();
            pos = (Vector3)stream.ReceiveNext();
            rot = (Quaternion)stream.ReceiveNext();
        }
    

       }
}
