/*
 * Moves a Gazer smoothly through the child transforms of PointHolder, in child order, returning to
 * the first after the last. On reaching a point it may call flip(), and then it runs the base
 * Gazer physics step.
 */
using System.Collections.Generic;
using UnityEngine;

public class PatrollingGazer : Gazer
{
    protected List<Transform> Points;
    
    public GameObject PointHolder;
    public bool FlipOnMoveBack = true;
    
    public int StartingPoint;
    public float speed;
    protected int moveTowardsPoint;
    protected Vector3 alteringVelocity;

    protected override void Awake()
    {
        base.Awake();
        // StartingPoint is the first target index, so it must be less than the number of
        // PointHolder children.
        moveTowardsPoint = StartingPoint;
        Points = new List<Transform>();
        if (PointHolder != null)
        {
            for (int i = 0; i < PointHolder.transform.childCount; i++)
            {
                Points.Add(PointHolder.transform.GetChild(i));
            }
        }
        alteringVelocity = new Vector3();
    }

    protected override void FixedUpdate()
    {
        // Patrol movment
        transform.position = Vector3.SmoothDamp(transform.position, Points[moveTowardsPoint].position, ref alteringVelocity, 0.3f, speed, Time.fixedDeltaTime);

        // Change index if we're close enough
        if (Vector3.Distance(transform.position, Points[moveTowardsPoint].position) <= 0.5f)
        {
            // lastPosition is the point before the one just reached, wrapping around; with 3
            // points and point 0 reached, last is 2 and next is 1.
            int lastPosition = moveTowardsPoint - 1;
            if (lastPosition < 0)
            {
                lastPosition = Points.Count - 1;
            }
            int nextPosition = moveTowardsPoint;
            nextPosition++;
            if (nextPosition >= Points.Count)
            {
                nextPosition = 0;
            }
            moveTowardsPoint = nextPosition;
            // If the previous point and the new target lie on the same x side of the gazer, the
            // next leg turns back horizontally.
            if (FlipOnMoveBack && ((transform.position - Points[lastPosition].position).x >= 0) == ((transform.position - Points[moveTowardsPoint].position).x >= 0))
            {
                flip();
            }
        }

        base.FixedUpdate();
    }
}
