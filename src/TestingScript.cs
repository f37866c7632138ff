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
            // Throws if an entry is null or lacks an Enemy component.
            thing.GetComponent<Enemy>().ApplyDamage(100f);
        }
    }
}
