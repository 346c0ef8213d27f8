/*
 * Keeps a networked player's position in step during an online match through Photon. The owning
 * client writes its transform position on each serialization pass, and other clients store it as a
 * target that Update moves the remote copy toward. Offline mode skips all of it.
 */
using UnityEngine;

public class PlayerMovement2 : Photon.MonoBehaviour {
	private PlayerMovement playerMovement;
	private bool appliedInitialUpdate;
	private Vector3 correctPlayerPos = Vector3.zero;
	
	private void Awake() {
		playerMovement = GetComponent<PlayerMovement>();
	}

	// Use this for initialization
	private void Start () {
		// Only the locally owned player in an online game gets its PlayerMovement switched on
		// here.
		if (photonView.isMine && !PhotonNetwork.offlineMode) {
			playerMovement.enabled = true;
			playerMovement.SetIsRemotePlayer(!photonView.isMine);
		}
	}

	private void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info) {
		if (!PhotonNetwork.offlineMode) {
			if (stream.isWriting) {
				stream.SendNext(transform.position);
			} else {
				// Network player, receive data
				correctPlayerPos = (Vector3)stream.ReceiveNext();
				appliedInitialUpdate = true;
			}
		}
	}
	// Update is called once per frame
	private void Update () {
		if (!photonView.isMine && !PhotonNetwork.offlineMode && appliedInitialUpdate) {

			float distanceToSmooth = Vector3.Distance(transform.position, correctPlayerPos);

			// Gaps over 4 units snap straight to the target. Smaller gaps close by deltaTime*15 of
			// the distance each frame, so a 2 unit gap at deltaTime 1/60 moves 0.5 units.
			if (distanceToSmooth > 4) {
				transform.position = correctPlayerPos;
			} else {
				//We lerp towards the position
				transform.position = Vector3.Lerp(transform.position, correctPlayerPos, Time.deltaTime*15);
			}
		}
		
	}
}
