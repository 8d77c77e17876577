/*
 * Grows the x scale of the child "ReloadBar" sprite from 0 to 1 over delayTime seconds from
 * StartTime, then destroys the whole object.
 */
using UnityEngine;

public class ReloadBar : MonoBehaviour
{
    public float delayTime =1f;
    public float StartTime = 0;

    private SpriteRenderer _reloadbar;

    void Awake()
    {
        _reloadbar = transform.Find("ReloadBar").GetComponent<SpriteRenderer>();
        _reloadbar.transform.localScale=new Vector3(0, 0.5f, 1);
    }

    void Start () {

    }
	
	
	 void Update ()
	{
	    if ( StartTime + delayTime < Time.time)
	    {
	        Destroy(gameObject);
	        return;
	    }

	    // With StartTime 2 and delayTime 1, Time.time 2.25 gives 0.25.
	    var sc = (Time.time - StartTime)/ delayTime;
        if (sc > 1)
        {
            sc = 1;
        }

	    _reloadbar.transform.localScale = new Vector3(sc, 0.5f, 1);
    }
}
