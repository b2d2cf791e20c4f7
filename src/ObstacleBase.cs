/*
 * Base for spawnable obstacles. Subclasses override Prepare, Run and Reset, read the flags that
 * choose how they spawn, and call ApplyRewards so an attached CollectibleSource can drop
 * collectibles at the obstacle's position.
 */
using UnityEngine;

public class ObstacleBase : MonoBehaviour {

	public bool notifyOnSpawn = true;
	public bool autoPositionSelf = true;

	public bool selfDestroy = true;
	public bool autoStart = true;

	public virtual void Run(){}
	public virtual void Reset(){}
	public virtual void Prepare(){}

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}

	protected void ApplyRewards() {
		var collectibleSource = this.gameObject.GetComponent<CollectibleSource> ();
		if (collectibleSource != null) {
			collectibleSource.ProduceCollecible (this.transform);
		}
	}
}
