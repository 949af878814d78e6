using System.Collections;
using UnityEngine;

/// <summary>
/// Moves a lane object step by step toward the cat: step 6 is the nearest object, step 7 the one the
/// cat lands on.
/// </summary>
public class ObjectMove : MonoBehaviour
{
    public int stepMove;

    public void callX1()
    {
        setStep(-1);
    }

    public void callX2()
    {
        setStep(-2);
    }

    public void MoveX1()
    {
        moveTo(stepMove + 1);
    }

    public void MoveX2()
    {
        moveTo(stepMove + 2);
    }

    private void setStep(int step)
    {
        stepMove = step;
        transform.localPosition = positionOf(step);
        transform.localScale = new Vector3(scaleOf(step), scaleOf(step), 0f);
    }

    private void moveTo(int step)
    {
        GamePlay game = GamePlay.instance;
        stepMove = step;
        Vector3 position = positionOf(step);
        Hashtable move = new Hashtable();
        move.Add("x", position.x);
        move.Add("y", position.y);
        move.Add("time", game.timeMove);
        move.Add("islocal", true);
        iTween.MoveTo(gameObject, move);
        Hashtable scale = new Hashtable();
        scale.Add("x", scaleOf(step));
        scale.Add("y", scaleOf(step));
        scale.Add("time", game.timeScale);
        iTween.ScaleTo(gameObject, scale);
        if (stepMove == 7)
            game.deactivateObject(gameObject, gameObject.tag);
    }

    // The same layout as GamePlay.createPoolStartPosition, where step 6 - i stands at place i.
    private Vector3 positionOf(int step)
    {
        return new Vector3(-200 + GamePlay.instance.moveX * (6 - step), -300 + GamePlay.instance.moveY * (6 - step), 0);
    }

    private float scaleOf(int step)
    {
        return 0.8f - GamePlay.instance.upScale * (6 - step);
    }
}
