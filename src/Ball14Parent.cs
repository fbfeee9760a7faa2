using UnityEngine;

public class Ball14Parent : MonoBehaviour {
	const string ClipLeft = "PendulumLeft";
	const string ClipRight = "PendulumRight";
	[SerializeField]
	GameObject ball14Child;
	[SerializeField]
	Ball14 ballChild;
	[SerializeField]
	Vector3 initBallChildPos;
	[SerializeField]
	Animator thisAnimator;
	[SerializeField]
	Rigidbody2D ballChildRigidbody;
	bool isLeft;

	public float forceWhenFall = 10;

	public void OnStartGame(Spawner.SpawnKind spawnKind) {
		ball14Child.transform.localPosition = initBallChildPos;
		ballChild.OnStartGame();
		GameController.instance.ApplyShadow(ball14Child.transform);
		thisAnimator.speed = 1;

		// Spawning on the left tilts the pendulum +55 degrees and plays the right-swing clip; the
		// other side mirrors this.
		if (spawnKind == Spawner.SpawnKind.Left) {
			transform.localRotation = Quaternion.Euler(0, 0, 55);
			thisAnimator.Play(ClipRight);
		} else {
			transform.localRotation = Quaternion.Euler(0, 0, -55);
			thisAnimator.Play(ClipLeft);
		}

		isLeft = true;
	}

	/// <summary>
	/// Stops the animation where it is and kicks the child sideways: positive x after the left
	/// border was last reached, negative x after the right.
	/// </summary>
	public void HalfAnim() {
		thisAnimator.speed = 0;

		float force = isLeft ? forceWhenFall : -forceWhenFall;
		Vector2 forceVector2 = new Vector2(force, 0);
		ballChildRigidbody.AddForce(forceVector2, ForceMode2D.Impulse);
	}

	/// <summary>
	/// Each border callback records the last side reached, which sets the direction of the push in
	/// HalfAnim.
	/// </summary>
	public void OnAnimBorderLeft() {
		isLeft = true;
	}

	public void OnAnimBorderRight() {
		isLeft = false;
	}

	/// <summary>
	/// Brings the angle into -180..180, for example 270 becomes -90.
	/// </summary>
	float WrapAngle(float angle) {
		angle %= 360;
		if (angle > 180)
			return angle - 360;

		return angle;
	}
}
