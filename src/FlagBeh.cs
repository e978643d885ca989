/*
 * Runs one flag in a capture mode. A Green flag can be taken by objects tagged "Bot", and the
 * other flag by the Player. While free, the flag faces Target. From 1 s after start, CheckDist
 * runs every 0.3 s: within 5 units a carrier picks the flag up by parenting it. Delivering the
 * flag near the opposite base sends it home and adds one to Score.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlagBeh : MonoBehaviour
{
    public Transform Target;
    public bool Green;

    GameObject[] enemys;
    Transform player;
    public Transform GreenFlagPoint;
    public Transform RedFlagPoint;
    float distanceToPlayer;
    float distanceToEnemy;
    public int Score;
    public Text TextScore;
    bool getFlag;
    BotsLevelNormal curBot;

    float minDistance = 5;

    void Start()
    {
        if (Green)
        {
            // The bot list is read once here, so bots spawned later can never take the flag.
            enemys = GameObject.FindGameObjectsWithTag("Bot");
        }
        else
        {
            player = GameObject.FindGameObjectWithTag("Player").transform;
        }
        InvokeRepeating("CheckDist", 1, 0.3f);
    }

	void Update ()
    {
		if (!getFlag)
        {
            transform.LookAt(Target);
        }
	}

    void CheckDist()
    {
        if (!getFlag)
        {
            if (!Green)
            {
                distanceToPlayer = Vector3.Distance(transform.position, player.position);
                if (distanceToPlayer < minDistance)
                {
                    transform.parent = player;
                    transform.position = player.position;
                    getFlag = true;
                }
            }
            else
            {
                for (int i = 0; i < enemys.Length; i++)
                {
                    distanceToEnemy = Vector3.Distance(transform.position, enemys[i].transform.position);

                    if (distanceToEnemy < minDistance)
                    {
                        transform.parent = enemys[i].transform;
                        transform.position = enemys[i].transform.position;
                        getFlag = true;

                        // The carrying bot is sent to the red base. A BotsLevelNormal must be on
                        // that bot or a child of it.
                        curBot = enemys[i].GetComponentInChildren<BotsLevelNormal>();
                        curBot.target = RedFlagPoint;
                        break;
                    }
                }
            }
        }
        else
        {
            if (Green)
            {
                // Here distanceToPlayer holds the distance to RedFlagPoint, the green flag's
                // delivery point.
                distanceToPlayer = Vector3.Distance(transform.position, RedFlagPoint.position);
                if (distanceToPlayer < minDistance)
                {
                    transform.parent = GreenFlagPoint;
                    transform.position = GreenFlagPoint.position;

                    // The bot that delivered is pointed back at this flag, so it goes to fetch it
                    // again.
                    curBot.target = transform;
                    getFlag = false;
                    Score += 1;
                    TextScore.text = "" + Score;
                    SoundPlayer.Instance.Play("_12point+", 1f);
                }
            }
            else
            {
                // The player's red flag scores when it is carried within 5 units of
                // GreenFlagPoint.
                distanceToPlayer = Vector3.Distance(transform.position, GreenFlagPoint.position);
                if (distanceToPlayer < minDistance)
                {
                    transform.parent = RedFlagPoint;
                    transform.position = RedFlagPoint.position;
                    SoundPlayer.Instance.Play("_12point-", 1f);
                    getFlag = false;
                    Score += 1;
                    TextScore.text = "" + Score;
                }
            }
        }
    }
}
