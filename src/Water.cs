/*
 * Explosion that runs once on spawn. It unlocks achievement 1, plays one of two explosion sounds
 * and sometimes schedules a spoken comment. It pushes back and deals 200 damage to the player and
 * to each "Bot"-tagged object within 5 units.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Water : MonoBehaviour {
    GameObject Player;
    GameObject[] nearObj = new GameObject[5];
	void Start(){
        if(AchivEvents.Instance.complateAchiv[1]==false)
        {
            AchivEvents.Instance.EnableAchivEvent(1, 1);
        }
        SoundPlayer.Instance.Play("8explosion" + Random.Range(1, 3), 2);
        // Values 0..34 are 35 of 100, and the comment stays silent in the scene named VideoScene.
        if (Random.Range(0,100)<35)
        {
            Invoke("CommentExplosion", 0.2f);
        }
        // The five-slot array is replaced by the search result, so the number of bots checked is
        // not capped at five.
        nearObj= GameObject.FindGameObjectsWithTag("Bot");
        Player = GameObject.FindGameObjectWithTag("Player");
        if (Vector3.Distance(Player.transform.position, transform.position) < 5)
        {
            // The push runs along each object's own backward direction, not away from the
            // explosion.
            Player.GetComponent<Rigidbody>().AddForce(Player.transform.forward * -10000000);
            Player.GetComponentInChildren<ArmorBeh>().TakeDamage(200, transform.position);
        }
        
        for (int i = 0; i < nearObj.Length; i++)
        {
            if(nearObj[i] != null)
            {
                if (Vector3.Distance(nearObj[i].transform.position, transform.position) < 5)
                {
                    nearObj[i].GetComponent<Rigidbody>().AddForce(nearObj[i].transform.forward * -10000000);
                    nearObj[i].GetComponentInChildren<ArmorBeh>().TakeDamage(200, transform.position);
                }
            }
        }
	}
    void CommentExplosion()
    {
        if (SceneManager.GetActiveScene().name!= "VideoScene")
        {
            SoundPlayer.Instance.Play("Amazing", 2);
        }
    }
	void Update () {
	}
}
