/*
 * Cycles through Camers with one active at a time, switching every TimeView seconds and wrapping
 * to the first after the last. The Black overlay's alpha eases toward 1 near each switch and
 * toward 0 otherwise. Setting stop freezes switching and fades fully to black.
 */
using UnityEngine;

public class MenuViewerCameras : MonoBehaviour {

	public GameObject[] Camers;
	public float TimeView = 0.5f;
	public float TimeBlack =0.5f;
	public float Speed = 1f;

	public UITexture Black;

	int count;

	public bool stop;

	float time;
	float alpha;

	bool flag;

	Vector3 startpostion;

	int curCamera;
	// Use this for initialization
	void Start () {
		count = Camers.Length;
		for(int i =0; i < count; i++)
		{
			Camers[i].SetActive(false);
		}
		// Camers needs at least one element, because index 0 is activated unconditionally.
		Camers[0].SetActive (true);
		curCamera = 0;
	}
	
	void FixedUpdate () {
		if(!stop)
		{
		time += Time.deltaTime;
			
			// The fade starts 2*TimeBlack seconds before a switch. With the defaults, 0.5 - 1 =
			// -0.5, so the overlay is always easing toward black.
			if(time >= TimeView - TimeBlack*2)
			{
				alpha = Mathf.Lerp(alpha, 1, 2* Time.deltaTime);
				Black.alpha = alpha;
			
			}else{
				alpha = Mathf.Lerp(alpha, 0, Time.deltaTime);
				Black.alpha = alpha;
		
			}

			if(time >= TimeView)
			{
				// After the last camera, the cycle wraps back to index 0.
				if(curCamera < count - 1)
				{
					Camers[curCamera].SetActive(false);
					curCamera += 1;
					Camers[curCamera].SetActive(true);
				}else{
					Camers[curCamera].SetActive(false);
					curCamera = 0;
					Camers[curCamera].SetActive(true);
				}
			

				time = 0;
			}




		}else{
			alpha = Mathf.Lerp(alpha, 1, 2* Time.deltaTime);
			Black.alpha = alpha;
		}
	
	}
}
