using UnityEngine;

//Stops looped particle system after `effectDuration` has passed and disables CFX_Demo_Translate if it was attached
[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoStopLoopedEffect : MonoBehaviour
{
    public float effectDuration = 2.5f;
    private float d = 0;

    void OnEnable()
    {
        // The timer restarts on every enable, so a re-enabled effect runs its full duration again.
        d = effectDuration;
    }

    void Update()
    {
        // After reaching zero, the timer stays there, so the stop happens once per enable. A
        // duration of zero or less never stops.
        if (d > 0)
        {
            d -= Time.deltaTime;
            if (d <= 0)
            {
                GetComponent<ParticleSystem>().Stop(true);
                var translate = gameObject.GetComponent<CFX_Demo_Translate>();
                if (translate != null) translate.enabled = false;
            }
        }
    }
}
