using UnityEngine;

/// <summary>
/// An enemy of the mission: dies once when its health runs out, reports the kill with its score
/// and bonus to GamePlayController, and is gone from the scene.
/// </summary>
public class Enemy : MonoBehaviour {
	public float health = 100f;
	public int score = 10;
	public int bonus = 5;
	bool isDead = false;

	public void ApplyDamage(float damage)
	{
		if (isDead)
			return;
		health -= damage;
		if (health <= 0)
		{
			isDead = true;
			GamePlayController controller = FindObjectOfType<GamePlayController>();
			controller.getTarget(1);
			controller.addScoreBonus(score, bonus);
			Destroy(gameObject);
		}
	}
}
