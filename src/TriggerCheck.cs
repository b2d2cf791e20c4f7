/*
 * Records the latest 2D trigger event and its collider on this object so other code can poll them.
 * GetStatus returns the status and resets it to NONE, so each event is read only once.
 */
using UnityEngine;

public class TriggerCheck : MonoBehaviour
{
    public enum Status
    {
        NONE = 0,
        ENTER,
        STAY,
        EXIT
    };

    private Status status;
    private Collider2D collidedWith;

    public Status GetStatus()
    {
        Status s = status;
        status = Status.NONE;
        return s;
    }

    public Collider2D GetObjectTriggered()
    {
        return collidedWith;
    }

    // Use this for initialization
    void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    /// <summary>
    /// Every callback overwrites both fields, so only the last event before a read remains.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        status = Status.ENTER;
        collidedWith = other;
    }

    void OnTriggerExit2D(Collider2D other)
    {
        status = Status.EXIT;
        collidedWith = other;
    }

    void OnTriggerStay2D(Collider2D other)
    {
        status = Status.STAY;
        collidedWith = other;
    }
}
