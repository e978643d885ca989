/*
 * A spring pad that, once its cooldown has expired, casts a ray upward each physics step and
 * launches any "ArmorCollider" body above it, replaying its TweenPosition and restarting the Delay
 * cooldown.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SpringsArmor : MonoBehaviour{

    Transform allCheck;
    public float RayCastLenght = 0.8f;

    public float Delay = 3f;
    float curDelay = 0f;

    TweenPosition TP;

    void Start() {
        TP = GetComponent<TweenPosition>();

        if (allCheck == null) {
            // The ray starts from this object's own position and up axis.
            allCheck = transform;
        }

    }

    void FixedUpdate() {

        if (curDelay > 0f) {
            curDelay -= Time.deltaTime;
        } else {
            Debug.DrawLine(allCheck.position, allCheck.position + RayCastLenght * allCheck.up);

            RaycastHit hit;

            if (Physics.Raycast(new Ray(allCheck.position, allCheck.up), out hit, RayCastLenght)) {

                if (hit.collider.tag == "ArmorCollider") {
                    Rigidbody rig = hit.collider.GetComponentInParent<Rigidbody>();
                    // The push follows this pad's forward axis and is twice the upward one.
                    rig.AddForce(transform.forward * 3000000f);
                    rig.AddForce(Vector3.up * 1500000);

                    TP.ResetToBeginning();
                    TP.Play();
                    curDelay = Delay;
                }

            }
        }


    }

}
