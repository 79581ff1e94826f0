/*
 * Animates the rider model each frame from state read off the Boarder on parentController, picking
 * one clip by checking its action strings in a fixed order. Start sets up the wipeout and land
 * clips and begins on stand. Update can also write "land" back into the Boarder while that clip
 * still plays. Two counters pace the choice: animLockCount delays stand after a landing, and
 * preGrabCount delays air poses after a grab.
 */
using System;

[Serializable]
public class BoarderAnimation : UnityEngine.MonoBehaviour
{
    public UnityEngine.GameObject parentController;
    Boarder myBoarder;
    int animLockCount;
    int preGrabCount;

    public virtual void Start()
    {
        this.myBoarder = (Boarder)this.parentController.GetComponent(typeof(Boarder));
        // Wipeout sits on layer 3, above land on layer 2, so it takes weight first when both play;
        // both run once and stop.
        this.GetComponent<UnityEngine.Animation>()["wipeout"].layer = 3;
        this.GetComponent<UnityEngine.Animation>()["wipeout"].wrapMode = UnityEngine.WrapMode.Once;
        this.GetComponent<UnityEngine.Animation>()["wipeout"].speed = 0.75f;
        this.GetComponent<UnityEngine.Animation>()["land"].layer = 2;
        this.GetComponent<UnityEngine.Animation>()["land"].wrapMode = UnityEngine.WrapMode.Once;
        this.GetComponent<UnityEngine.Animation>().Stop();
        this.GetComponent<UnityEngine.Animation>().Play("stand");
    }

    public virtual void Wipeout()
    {
        this.GetComponent<UnityEngine.Animation>().CrossFade("stand", 1.5f);
        this.GetComponent<UnityEngine.Animation>().CrossFade("wipeout", 0.5f);
    }

    public virtual void Update()
    {
        this.animLockCount++;
        // While myWipeCount is 1 to 40, no clip is changed, though animLockCount still counts.
        if (myBoarder.myWipeCount >= 1 && myBoarder.myWipeCount <= 40)
            return;
        else if (this.myBoarder.myAction == "land")
        {
            this.GetComponent<UnityEngine.Animation>().CrossFade("stand", 0.5f);
            // Rewinding restarts land from its first frame before the short 0.1 second blend.
            this.GetComponent<UnityEngine.Animation>().Rewind(this.myBoarder.myAction);
            this.GetComponent<UnityEngine.Animation>().CrossFade(myBoarder.myAction, 0.1f);
        }
        else if (this.GetComponent<UnityEngine.Animation>().IsPlaying("land"))
        {
            if (myBoarder.myAction != "grind")
            {
                // Zeroing the counter means stand waits until it passes 10: it reads 1 on the next
                // frame, so 11 frames pass first.
                this.animLockCount = 0;
                this.myBoarder.myAction = "land";
            }
        }
        else if (this.myBoarder.myAction == "wipeout")
        {
            this.GetComponent<UnityEngine.Animation>().CrossFade("stand", 1f);
            this.GetComponent<UnityEngine.Animation>().CrossFade("wipeout", 0.5f);
        }
        else if (this.myBoarder.myAction == "stand" && animLockCount > 10)
            if (myBoarder.myTurn != "")
                this.GetComponent<UnityEngine.Animation>().CrossFade(myBoarder.myTurn, 1f);
            else
                this.GetComponent<UnityEngine.Animation>().CrossFade(myBoarder.myAction, 1f);
        else if (this.myBoarder.myAction == "grind")
            this.GetComponent<UnityEngine.Animation>().CrossFade("inair_up", 0.5f);
        else if (this.myBoarder.myAction == "inair")
        {
            this.preGrabCount--;
            // After a grab preGrabCount is 5, so four inair frames keep the current pose; the
            // fifth picks up (rising above 5), down (falling below -10) or plain inair, the first
            // two only past 30 air frames.
            if (this.myBoarder.myActionLast == "grab")
            {
                this.GetComponent<UnityEngine.Animation>().CrossFade("inair_up", 0.5f);
                this.preGrabCount = 5;
            }
            else if (preGrabCount <= 0)
                if (myBoarder.GetComponent<UnityEngine.Rigidbody>().velocity.y > 5 && myBoarder.myAirCount > 30)
                    this.GetComponent<UnityEngine.Animation>().CrossFade("inair_up", 0.5f);
                else if (myBoarder.GetComponent<UnityEngine.Rigidbody>().velocity.y < -10 && myBoarder.myAirCount > 30)
                    this.GetComponent<UnityEngine.Animation>().CrossFade("inair_down", 0.5f);
                else
                    this.GetComponent<UnityEngine.Animation>().CrossFade("inair", 0.5f);
        }
        else if (this.myBoarder.myAction == "grab")
            this.GetComponent<UnityEngine.Animation>().CrossFade(myBoarder.myGrab, 0.5f);
        else if (this.myBoarder.myActionLast != myBoarder.myAction)
            this.GetComponent<UnityEngine.Animation>().CrossFade(myBoarder.myAction, 0.5f);
    }
}
