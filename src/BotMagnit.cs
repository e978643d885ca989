/*
 * A magnet part of a bot: while unattached it casts a ray along MainCheck's forward each frame
 * and, on hitting an "ArmorCollider", hands the whole bot over to the struck object.
 */
using UnityEngine;

/// <summary>
/// On the first ray hit against an "ArmorCollider" the bot attaches itself to that collider. attached
/// makes this happen only once.
/// </summary>
public class BotMagnit : MonoBehaviour {

    public Transform MainCheck;
    public float RayCastLenght = 0.8f;

    bool attached;

    Vector3 centerMass = new Vector3(0f, -5f, 0f);

    BotControl BCScript;
    CarController carControl;

    void Start() {

    }


    void Update() {


        if (!attached) {
            Debug.DrawLine(MainCheck.position, MainCheck.position + RayCastLenght * MainCheck.forward);

            RaycastHit hit;

            if (Physics.Raycast(new Ray(MainCheck.position, MainCheck.forward), out hit, RayCastLenght)) {

                if (hit.collider.tag == "ArmorCollider") {
                    BCScript = GetComponentInParent<BotControl>();
                    carControl = BCScript.GetComponent<CarController>();

                    // Disabling BotControl and, below, the CarController stops the bot from
                    // sending further Move input while it rides on its new parent.
                    BCScript.enabled = false;

                    BCScript.gameObject.transform.parent = hit.collider.gameObject.transform;

                    BCScript.gameObject.transform.position = hit.point;
                    BCScript.gameObject.transform.rotation = Quaternion.Euler(25f, 0f, 0f);

                    carControl.enabled = false;

                    // The struck body's center of mass is moved to (0, -5, 0) in its local space.
                    hit.collider.gameObject.GetComponentInParent<Rigidbody>().centerOfMass = centerMass;

                    // Removing the bot's own Rigidbody lets it follow the parent transform instead
                    // of being simulated separately.
                    Destroy(GetComponentInParent<Rigidbody>());


                    attached = true;
                    Invoke("DestroyMagnit", 10f);

                    if (!AchivEvents.Instance.complateAchiv[9])
                    {
                        // Achievement 9 is granted only when the struck car's CarUserControl is
                        // enabled.
                        if (hit.collider.GetComponentInParent<CarUserControl>().enabled) //если игрок
                        {
                            AchivEvents.Instance.EnableAchivEvent(9, 1);
                        }
                    }
                }

            }
        }


    }


    void DestroyMagnit() {

    }


}
