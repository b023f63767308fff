// Stand-in for the iTween tween plug-in, replaced for real as far as the game uses it: MoveTo moves the
// object to the position over that many seconds, eased in and out; a newer MoveTo on the same object
// takes over from the one running.
using UnityEngine;

public class iTween : MonoBehaviour
{
	Vector3 from, to;
	float time, elapsed;

	public static void MoveTo(GameObject target, Vector3 position, float time)
	{
		var tween = target.GetComponent<iTween>() ?? target.AddComponent<iTween>();
		tween.from = target.transform.position;
		tween.to = position;
		tween.time = time;
		tween.elapsed = 0;
	}

	void Update()
	{
		if (elapsed >= time)
			return;
		elapsed += Time.deltaTime;
		float s = Mathf.Lerp(0, 1, elapsed / time);
		transform.position = from + (to - from) * (s * s * (3 - 2 * s));
	}
}
