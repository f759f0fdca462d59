/*
 * Restarts the clip named m_state whenever the Animation stops. While time scale is almost zero,
 * it advances that clip by unscaled frame time so it keeps moving during a pause.
 */
using UnityEngine;

public class LoopAnimation : MonoBehaviour
{

	public	string	m_state;

	void	Update()
	{
		if( !GetComponent<Animation>().isPlaying )
		{
			GetComponent<Animation>().clip = GetComponent<Animation>().GetClip( m_state );
			GetComponent<Animation>().Play();
		}

		if(Time.timeScale < 0.0001f )
		{
            if (!GetComponent<Animation>().isPlaying) 
            {
                GetComponent<Animation>().clip = GetComponent<Animation>().GetClip(m_state);
                GetComponent<Animation>().Play();
            }

            GetComponent<Animation>()[GetComponent<Animation>().clip.name].time += Time.unscaledDeltaTime;
		}
		
	}
}
