using UnityEngine;

public class FinishController : MonoBehaviour
{
    public Transform[] Targets;
    bool stopper;
    float Timer;

    void Start()
    {
        InvokeRepeating("CheckDistance", 0, 0.5f);
    }

    private void Update()
    {
        // The timer stops at 130, so the finish cannot trigger in the first 130 seconds.
        if (Timer < 130)
            Timer += Time.deltaTime;
    }

    void CheckDistance()
    {
        if (!stopper && Timer >= 130)
        {
            for (int i = 0; i < Targets.Length; i++)
            {
                // Any target within 20 units ends the race; the first hit in array order wins, so
                // two cars arriving together are decided by array order.
                if (Targets[i] != null && (Vector3.Distance(transform.position, Targets[i].position) < 20)) //Если цел достиг финиша то типо выиграл или проиграл. Так как длина маленькая может произойти срабатывание не того события если они проедут 1 на 1
                {
                    if (Targets[i].tag == "Player")
                    {
                        WinLost.Instance.OnWin();
                    }
                    else
                    {
                        WinLost.Instance.OnLose();
                    }
                    // Latches so the win or loss is raised only once.
                    stopper = true;
                    CancelInvoke("CheckDistance");
                    break;
                }
            }
        }
    }
}
