/*
 * Turns player input into CarController.Move calls each physics step, but only once the battle has
 * started and the menu is in its Normal state. Otherwise it sends zero input. h and v are static,
 * so the last input values are shared across all instances.
 */
using UnityEngine;
using CnControls;
using UnityEngine.SceneManagement;

[RequireComponent(typeof (CarController))]
public class CarUserControl : MonoBehaviour
{
    private CarController m_Car; // the car controller we want to use

    public static float h;
    public static float v;
    float timer;
    bool backPedaling;

    public bool Mobile = true;

    private void Awake()
    {
        // get the car controller
        m_Car = GetComponent<CarController>();
        Mobile = true;
    }


    private void Start()
    {
        v = 1;
        Application.targetFrameRate = 60;
        h = 0;
    }


    private void FixedUpdate()
    {
        if (WinLost.StartBattle && NGameMenu.Instance.State == NGameMenu.NGameMenuState.Normal)
        {


            if (Mobile)
            {
                // Vertical input below -0.5 reverses. Any other nonzero value drives forward, so
                // -0.3 still gives 1. Exactly 0 stops.
                if (CnInputManager.GetAxis("Vertical") < -0.5f)
                    v = -1;
                else if (CnInputManager.GetAxis("Vertical") > -0.5f && CnInputManager.GetAxis("Vertical") != 0)
                    v = 1;
                else if (CnInputManager.GetAxis("Vertical") == 0)
                    v = 0;

                // Mobile steering is scaled to a fifth of the stick value, and v is passed as both
                // the second and third argument.
                m_Car.Move(CnInputManager.GetAxis("Horizontal") * 0.2f, v, v, 0f);
            }
            else
            {

                v = Input.GetAxis("Vertical");
                h = Input.GetAxis("Horizontal");

                m_Car.Move(h, v, v, 0f);

            }
        }
        else
        {
            m_Car.Move(0, 0, 0f, 0f);

        }
    }


    private void Update()
    {

    }

    public void OnBack()
    {
        backPedaling = true;
    }

    public void ReleaseBack()
    {
        backPedaling = false;
    }

    public void OnLeft()
    {

    }

    public void ReleaseLeft()
    {

    }

    public void OnRight()
    {

    }

    public void ReleaseRight()
    {

    }


   

}
