using UnityEngine;

namespace IxvaLia
{
	/// One half of a sliced veggie: flung away from the cut's centre, it spins and falls under gravity.
	public sealed class VeggieHalf : MonoBehaviour
	{
		private Vector3 velocity;
		private Vector3 spin;

		public void Initialize(Vector3 center)
		{
			Vector3 away = transform.position - center;
			away.z = 0f;
			if (away.magnitude < 0.01f) away = Vector3.right * (Random.Range(0, 2) * 2 - 1);
			velocity = away.normalized * Random.Range(3f, 5f) + Vector3.up * Random.Range(2f, 4f);
			spin = new Vector3(Random.Range(-90f, 90f), Random.Range(-90f, 90f), (away.x > 0f ? -1f : 1f) * Random.Range(180f, 360f));
		}

		public void CustomUpdate()
		{
			velocity += Physics.gravity; // once per step, as Avatar applies it
			transform.position += velocity * Time.deltaTime;
			transform.rotation = Quaternion.Euler(spin * Time.deltaTime) * transform.rotation;
		}
	}
}
