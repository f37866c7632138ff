using UnityEngine;

public class TestingScript : MonoBehaviour
{
    public GameObject[] Enemies;
    bool once = true;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Kill_all()
    {
        foreach (GameObject thing in Enemies)
        {
            // Skips an empty slot or an enemy already destroyed; throws if an entry lacks an Enemy component.
            if (thing != null)
                thing.GetComponent<Enemy>().ApplyDamage(100f);
        }
    }
}
