/*
 * Treats its child obstacles as one obstacle. Prepare activates the group and every child and
 * prepares them, and Run starts them all. Each frame the group deactivates itself once no child is
 * active, which lets a pool that checks activeSelf reclaim it.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObstacleGroup : ObstacleBase
{
    List<ObstacleBase> obstacleList;

    // Use this for initialization
    void Start () {
		this.obstacleList = new List<ObstacleBase> ();
		// Each direct child is expected to carry an ObstacleBase, since Update and Prepare use
		// every entry.
		foreach (Transform childTrans in this.transform) {
			this.obstacleList.Add (childTrans.GetComponent<ObstacleBase> ());
		}
    }
	
	// Update is called once per frame
	void Update () {
            int count = 0;
            foreach (var obstacle in this.obstacleList)
            {
                if (obstacle.gameObject.activeSelf) {
                    count += 1;
                }
            }

            if (count >= obstacleList.Count)
            {
                this.gameObject.SetActive(true);
            }
            else if (count == 0) {
                this.gameObject.SetActive(false);
            }
	}

    public override void Prepare()
    {
        this.gameObject.SetActive(true);
        foreach (var obstacle in this.obstacleList)
        {
            obstacle.gameObject.SetActive(true);
            obstacle.Prepare();
        }
    }

    public override void Run()
    {
        foreach (var obstacle in this.obstacleList)
        {
            obstacle.Run();
        }
    }

    public override void Reset()
    {
    }
}
