/*
 * Drives a rider character's Animator from the shared control hub so it follows the bike it sits
 * on, and swaps the animated body for a physics ragdoll on a crash. Each Update copies the
 * rotation of fakeCharPhysJoint onto the character. It then ramps the "lean" and "moveAlong"
 * parameters toward steering and weight-shift input, and bikerComeback returns them to zero when
 * that input is released. The same frame picks a look target and, from the bike's rigidbody speed
 * and the static pro_bike5 reverse flag, sets the weights of animator layers 2 and 3 and the
 * playback speed. OnAnimatorIK then pins the hands to their targets and aims the head at the
 * chosen look target, while createRagDoll and the restartBike branch share ragdollLaunched so one
 * ragdoll is spawned per crash and removed on restart.
 */
using UnityEngine;

[System.Serializable]
public class hulk_logic_mecanim1 : MonoBehaviour {

	private Animator myAnimator;
	/// <summary>
	/// Whole-number IK weights; 1 hands the hand targets full control of position and rotation.
	/// </summary>
	private int IK_rightWeight = 1;
	private int IK_leftWeight = 1;
	/// <summary>
	/// Current "lean" parameter; the ramps only push it while it lies between -1 and 1, and
	/// bikerComeback steps it back to 0.
	/// </summary>
	private float bikerLeanAngle;
	private float bikerMoveAlong;
	private float reverseSpeed = 0f;
	private Transform lookPoint;
	public Transform camPoint;
	public Transform poi01;
	/// <summary>
	/// Radius in world units: while the character is closer than this to poi01, the head looks at
	/// poi01 instead of camPoint.
	/// </summary>
	public float distanceToPoi;
	public Transform IK_rightHandTarget;
	public Transform IK_leftHandTarget;
	public GameObject ragDoll;
	private bool ragdollLaunched = false;
	public Transform fakeCharPhysJoint;
	public GameObject bikeRideOn;
	private pro_bike5 bikeStatusCrashed;
	private GameObject ctrlHub;
	private controlHub outsideControls;

	public void Start () {
		// Update depends on both lookups: an object named gameScenario carrying controlHub, and
		// bikeRideOn carrying pro_bike5.
		ctrlHub = GameObject.Find ("gameScenario");
		outsideControls = ctrlHub.GetComponent<controlHub> ();
		myAnimator = GetComponent<Animator>();
		lookPoint = camPoint;
		bikeStatusCrashed = bikeRideOn.GetComponent<pro_bike5> ();
		// Layer 2 starts off; Update raises it to 1 only while reversing at low speed.
		myAnimator.SetLayerWeight (2, 0);
	}

	/// <summary>
	/// Unity calls this on IK passes after Update has picked lookPoint, so the head follows that
	/// frame's choice; the look-at weight stays fixed at half.
	/// </summary>
	public void OnAnimatorIK(int layerIndex){
		if(IK_rightHandTarget != null){
			myAnimator.SetIKPositionWeight(AvatarIKGoal.RightHand,IK_rightWeight);
			myAnimator.SetIKRotationWeight(AvatarIKGoal.RightHand,IK_rightWeight);
			myAnimator.SetIKPosition(AvatarIKGoal.RightHand,IK_rightHandTarget.position);
			myAnimator.SetIKRotation(AvatarIKGoal.RightHand,IK_rightHandTarget.rotation);
		}
		if(IK_leftHandTarget != null){
			myAnimator.SetIKPositionWeight(AvatarIKGoal.LeftHand,IK_leftWeight);
			myAnimator.SetIKRotationWeight(AvatarIKGoal.LeftHand,IK_leftWeight);
			myAnimator.SetIKPosition(AvatarIKGoal.LeftHand,IK_leftHandTarget.position);
			myAnimator.SetIKRotation(AvatarIKGoal.LeftHand,IK_leftHandTarget.rotation);
		}
		myAnimator.SetLookAtPosition(lookPoint.transform.position);
		myAnimator.SetLookAtWeight (0.5f);
	}

	public void Update () {
		float backLayerWgt = 0;

			// The character takes the joint's x, y and z local angles one axis at a time; with no
			// joint set, Update returns here and no animator value changes that frame.
			if (fakeCharPhysJoint != null) {
				Vector3 processChar1 = transform.localEulerAngles;
				processChar1.x = fakeCharPhysJoint.localEulerAngles.x;
				transform.localEulerAngles = processChar1;
				Vector3 processChar2 = transform.localEulerAngles;
				processChar2.y = fakeCharPhysJoint.localEulerAngles.y;
				transform.localEulerAngles = processChar2; // need process in update
				Vector3 processChar3 = transform.localEulerAngles;
				processChar3.z = fakeCharPhysJoint.localEulerAngles.z;
				transform.localEulerAngles = processChar3; // need process in update
			} else { return; }

		///////////////// bike lean left / right
		if ((outsideControls.Horizontal < 0) && (bikerLeanAngle > -1)) {
			bikerLeanAngle -= 8 * Time.deltaTime;
			if (bikerLeanAngle < outsideControls.Horizontal) bikerLeanAngle = outsideControls.Horizontal;
			myAnimator.SetFloat ("lean", bikerLeanAngle);
		} 
		
		if ((outsideControls.Horizontal > 0) && (bikerLeanAngle < 1)) {
			bikerLeanAngle += 8 * Time.deltaTime;
			if (bikerLeanAngle > outsideControls.Horizontal) bikerLeanAngle = outsideControls.Horizontal;
			myAnimator.SetFloat ("lean", bikerLeanAngle);
		}
		
		if ((outsideControls.Vertical > 0) && (bikerMoveAlong < 1)) {
			bikerMoveAlong += 3 * Time.deltaTime;
			if (bikerMoveAlong > outsideControls.Vertical) bikerMoveAlong = outsideControls.Vertical;
			myAnimator.SetFloat ("moveAlong", bikerMoveAlong);
		}
		
		if ((outsideControls.Vertical < 0) && (bikerMoveAlong > -1)) {
			bikerMoveAlong -= 3 * Time.deltaTime;
			if (bikerMoveAlong < outsideControls.Vertical) bikerMoveAlong = outsideControls.Vertical;
			myAnimator.SetFloat ("moveAlong", bikerMoveAlong);
		}
	

		//////////////// self balance
		if((outsideControls.HorizontalMassShift < 0) && (bikerLeanAngle > -1)){
			bikerLeanAngle -= 6 * Time.deltaTime;
			if(bikerLeanAngle < outsideControls.HorizontalMassShift) bikerLeanAngle = outsideControls.HorizontalMassShift;
			myAnimator.SetFloat("lean",bikerLeanAngle);
		}
		if((outsideControls.HorizontalMassShift > 0) && (bikerLeanAngle < 1)){
			bikerLeanAngle += 6 * Time.deltaTime;
			if(bikerLeanAngle > outsideControls.HorizontalMassShift) bikerLeanAngle = outsideControls.HorizontalMassShift;
			myAnimator.SetFloat("lean",bikerLeanAngle);
		}
		if((outsideControls.VerticalMassShift > 0) && (bikerMoveAlong < 1)){
			bikerMoveAlong += 3 * Time.deltaTime;
			if(bikerMoveAlong > outsideControls.VerticalMassShift) bikerMoveAlong = outsideControls.VerticalMassShift;
			myAnimator.SetFloat("moveAlong",bikerMoveAlong);
		}
		if((outsideControls.VerticalMassShift < 0) && (bikerMoveAlong > -1)){
			bikerMoveAlong -= 3 * Time.deltaTime;
			if(bikerMoveAlong < outsideControls.VerticalMassShift) bikerMoveAlong = outsideControls.VerticalMassShift;
			myAnimator.SetFloat("moveAlong",bikerMoveAlong);
		}

		// Unity names spawned copies with "(Clone)", so this finds one ragdoll spawned from a
		// prefab named char_ragDoll, then shows the animated mesh again and allows a new ragdoll
		// on the next crash.
		if (outsideControls.restartBike) {
			GameObject ragDollDead = GameObject.Find ("char_ragDoll(Clone)");
			Destroy (ragDollDead);
			Transform charMesh = transform.Find ("Object");
			charMesh.gameObject.SetActive (true);
			ragdollLaunched = false;
		}

		bikerComeback ();

		// Only a bike with this exact name can trigger the ragdoll, and ragdollLaunched stops a
		// second one while the crash flag stays set.
		if ((bikeRideOn.transform.name == "rigid_bike (3)") && bikeStatusCrashed.crashed && !ragdollLaunched) {
			createRagDoll();
		}

		if ((poi01 != null) && distanceToPoi > Vector3.Distance (transform.position, poi01.transform.position)) {
			lookPoint = poi01;
		}else{
			lookPoint = camPoint;
		}
		// Speed in km/h rounded to one decimal: 4.2 m/s gives 15.12, times 10 rounds to 151, so
		// 15.1 and this branch is skipped.
		if((Mathf.Round(bikeRideOn.GetComponent<Rigidbody>().velocity.magnitude * 3.6f*10)*0.1f <= 15) && !pro_bike5.isReverseOn){
			reverseSpeed = 0;
			myAnimator.SetFloat("reverseSpeed",reverseSpeed);
			// Out of reverse, layer 2 and playback speed go back to normal at low speed too.
			myAnimator.SetLayerWeight(2,0f);
			myAnimator.speed = 1;

			// Angles near upright read 0 to 10 or 350 to 360; if the bike is tilted past 10
			// degrees on z or x, layer 3 keeps whatever weight it had.
			if ((bikeRideOn.transform.localEulerAngles.z > 10) && (bikeRideOn.transform.localEulerAngles.z < 350)){

			} else if ((bikeRideOn.transform.localEulerAngles.x > 10) && (bikeRideOn.transform.localEulerAngles.x < 350)){
				
			} else {
				// Layer 3 fades out as speed rises: 0 km/h gives 1, 7.5 gives 0.5, 15 gives 0.
				backLayerWgt = (15-(Mathf.Round(bikeRideOn.GetComponent<Rigidbody>().velocity.magnitude * 3.6f*10)*0.1f))/15;
				myAnimator.SetLayerWeight(3,backLayerWgt);
			}

		}
		// backLayerWgt is still 0 here, because the block above only runs when reverse is off, so
		// layer 3 is switched off while layer 2 takes over.
		if((Mathf.Round(bikeRideOn.GetComponent<Rigidbody>().velocity.magnitude * 3.6f*10)*0.1f <= 15) && pro_bike5.isReverseOn){
			myAnimator.SetLayerWeight(3,backLayerWgt);
			myAnimator.SetLayerWeight(2,1);

			// The parameter receives bikeSpeed/3 before the cap, so bikeSpeed 4.5 sends 1.5 to
			// "reverseSpeed" while playback speed is held at 1.
			reverseSpeed = pro_bike5.bikeSpeed/3;
			myAnimator.SetFloat("reverseSpeed",reverseSpeed);
			if(reverseSpeed > 1) reverseSpeed = 1;
			myAnimator.speed = reverseSpeed;
		}else if(Mathf.Round(bikeRideOn.GetComponent<Rigidbody>().velocity.magnitude * 3.6f*10)*0.1f > 15){
			reverseSpeed = 0;
			myAnimator.SetFloat("reverseSpeed",reverseSpeed);
			myAnimator.SetLayerWeight(3,backLayerWgt);
			myAnimator.SetLayerWeight(2,0f);

			myAnimator.speed = 1;
		}
	}

	/// <summary>
	/// Lean returns at 6 units per second and moveAlong at 2, so a moveAlong of 0.5 reaches 0 after
	/// 0.25 s of released input.
	/// </summary>
	public void bikerComeback () {
		// The lean only returns toward 0 when neither steering nor weight shift is held. Each step
		// stops at 0, so the rider comes back exactly to centre.
		if((outsideControls.Horizontal == 0) && (outsideControls.HorizontalMassShift == 0)){
			if(bikerLeanAngle > 0){
				bikerLeanAngle -= 6 * Time.deltaTime;
				if(bikerLeanAngle < 0) bikerLeanAngle = 0;
				myAnimator.SetFloat("lean",bikerLeanAngle);
			}
			if(bikerLeanAngle < 0){
				bikerLeanAngle += 6 * Time.deltaTime;
				if(bikerLeanAngle > 0) bikerLeanAngle = 0;
				myAnimator.SetFloat("lean",bikerLeanAngle);
			}
		}
		if((outsideControls.Vertical == 0) && (outsideControls.VerticalMassShift == 0)){
			if(bikerMoveAlong > 0){
				bikerMoveAlong -= 2 * Time.deltaTime;
				if(bikerMoveAlong < 0) bikerMoveAlong = 0;
				myAnimator.SetFloat("moveAlong",bikerMoveAlong);
			}
			if(bikerMoveAlong < 0){
				bikerMoveAlong += 2 * Time.deltaTime;
				if(bikerMoveAlong > 0) bikerMoveAlong = 0;
				myAnimator.SetFloat("moveAlong",bikerMoveAlong);
			}
		}
	}

	/// <summary>
	/// The inner check makes repeat calls do nothing until the restart branch clears
	/// ragdollLaunched.
	/// </summary>
	public void createRagDoll(){
		if (!ragdollLaunched) {
			Transform mixaHip = transform.Find ("mixamorig_Hips");
			Transform mixaSpine = transform.Find ("mixamorig_Hips/mixamorig_Spine/mixamorig_Spine1");
			Transform mixaHead = transform.Find ("mixamorig_Hips/mixamorig_Spine/mixamorig_Spine1/mixamorig_Spine2/mixamorig_Neck/mixamorig_Head");
			Transform mixaLArm = transform.Find ("mixamorig_Hips/mixamorig_Spine/mixamorig_Spine1/mixamorig_Spine2/mixamorig_LeftShoulder/mixamorig_LeftArm");
			Transform mixaLForeArm = transform.Find ("mixamorig_Hips/mixamorig_Spine/mixamorig_Spine1/mixamorig_Spine2/mixamorig_LeftShoulder/mixamorig_LeftArm/mixamorig_LeftForeArm");
			Transform mixaRArm = transform.Find ("mixamorig_Hips/mixamorig_Spine/mixamorig_Spine1/mixamorig_Spine2/mixamorig_RightShoulder/mixamorig_RightArm");
			Transform mixaRForeArm = transform.Find ("mixamorig_Hips/mixamorig_Spine/mixamorig_Spine1/mixamorig_Spine2/mixamorig_RightShoulder/mixamorig_RightArm/mixamorig_RightForeArm");
			Transform mixaLThigh = transform.Find ("mixamorig_Hips/mixamorig_LeftUpLeg");
			Transform mixaLLeg = transform.Find ("mixamorig_Hips/mixamorig_LeftUpLeg/mixamorig_LeftLeg");
			Transform mixaRThigh = transform.Find ("mixamorig_Hips/mixamorig_RightUpLeg");
			Transform mixaRLeg = transform.Find ("mixamorig_Hips/mixamorig_RightUpLeg/mixamorig_RightLeg");

			// The animated pose is read before the mesh is hidden and the ragdoll spawned, so the
			// ragdoll can start in the rider's current posture.
			Quaternion forRagdollHipRot = mixaHip.transform.localRotation;
			Quaternion forRagdollSpineRot = mixaSpine.transform.localRotation;
			Quaternion forRagdollHeadRot = mixaHead.transform.localRotation;
			Quaternion forRagdollLArmRot = mixaLArm.transform.localRotation;
			Quaternion forRagdollLForeArmRot = mixaLForeArm.transform.localRotation;
			Quaternion forRagdollRArmRot = mixaRArm.transform.localRotation;
			Quaternion forRagdollRForeArmRot = mixaRForeArm.transform.localRotation;
			Quaternion forRagdollLThighRot = mixaLThigh.transform.localRotation;
			Quaternion forRagdollLLegRot = mixaLLeg.transform.localRotation;
			Quaternion forRagdollRThighRot = mixaRThigh.transform.localRotation;
			Quaternion forRagdollRLegRot = mixaRLeg.transform.localRotation;

		
			Transform charMesh = transform.Find ("Object"); //hide character
			Vector3 xyzRagDoll = transform.position;
			Quaternion xyzRotaRagDoll = transform.rotation;
			charMesh.gameObject.SetActive (false);
			
			// The ragdoll spawns at the character's world position and rotation; the animated
			// character stays in place with its mesh hidden.
			GameObject ragDollInstance = Instantiate (ragDoll, xyzRagDoll, xyzRotaRagDoll);//instantiate ragdoll
		
			// The prefab must share the rig's bone paths, since Find returns null for a missing
			// bone and the assignments below would then fail.
			Transform mixaHipsJntJr = ragDollInstance.transform.Find ("mixamorig_Hips");
			Transform mixaSpineJntJr = ragDollInstance.transform.Find ("mixamorig_Hips/mixamorig_Spine/mixamorig_Spine1");
			Transform mixaHeadJntJr = ragDollInstance.transform.Find ("mixamorig_Hips/mixamorig_Spine/mixamorig_Spine1/mixamorig_Spine2/mixamorig_Neck/mixamorig_Head");
			Transform mixaLArmJntJr = ragDollInstance.transform.Find ("mixamorig_Hips/mixamorig_Spine/mixamorig_Spine1/mixamorig_Spine2/mixamorig_LeftShoulder/mixamorig_LeftArm");
			Transform mixaLForeArmJntJr = ragDollInstance.transform.Find ("mixamorig_Hips/mixamorig_Spine/mixamorig_Spine1/mixamorig_Spine2/mixamorig_LeftShoulder/mixamorig_LeftArm/mixamorig_LeftForeArm");
			Transform mixaRArmJntJr = ragDollInstance.transform.Find ("mixamorig_Hips/mixamorig_Spine/mixamorig_Spine1/mixamorig_Spine2/mixamorig_RightShoulder/mixamorig_RightArm");
			Transform mixaRForeArmJntJr = ragDollInstance.transform.Find ("mixamorig_Hips/mixamorig_Spine/mixamorig_Spine1/mixamorig_Spine2/mixamorig_RightShoulder/mixamorig_RightArm/mixamorig_RightForeArm");
			Transform mixaLThighJntJr = ragDollInstance.transform.Find ("mixamorig_Hips/mixamorig_LeftUpLeg");
			Transform mixaLLegJntJr = ragDollInstance.transform.Find ("mixamorig_Hips/mixamorig_LeftUpLeg/mixamorig_LeftLeg");
			Transform mixaRThighJntJr = ragDollInstance.transform.Find ("mixamorig_Hips/mixamorig_RightUpLeg");
			Transform mixaRLegJntJr = ragDollInstance.transform.Find ("mixamorig_Hips/mixamorig_RightUpLeg/mixamorig_RightLeg");

			//pass char body to ragdoll
			mixaHipsJntJr.localRotation = forRagdollHipRot;
			mixaSpineJntJr.localRotation = forRagdollSpineRot;
			mixaHeadJntJr.localRotation = forRagdollHeadRot;
			mixaLArmJntJr.localRotation = forRagdollLArmRot;
			mixaLForeArmJntJr.localRotation = forRagdollLForeArmRot;
			mixaRArmJntJr.localRotation = forRagdollRArmRot;
			mixaRForeArmJntJr.localRotation = forRagdollRForeArmRot;
			mixaLThighJntJr.localRotation = forRagdollLThighRot;
			mixaLLegJntJr.localRotation = forRagdollLLegRot;
			mixaRThighJntJr.localRotation = forRagdollRThighRot;
			mixaRLegJntJr.localRotation = forRagdollRLegRot;

			// The flag is set before the bike changes, so a crash flagged from here still spawns
			// only this one ragdoll.
			ragdollLaunched = true;
			if ((bikeRideOn.transform.name == "rigid_bike (3)") && !bikeStatusCrashed.crashed) {
				bikeStatusCrashed.crashed = true;
				// Marks the named bike crashed when the ragdoll was launched from elsewhere, and
				// moves its centre of mass to 0.2 below the body's origin.
				bikeStatusCrashed.GetComponent<Rigidbody>().centerOfMass = new Vector3(0,-0.2f,0);
			}
		}
	}
} // class
