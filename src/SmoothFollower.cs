/*
 * Smooths a moving target's position: each Update estimates the target's velocity, blends a damped
 * velocity toward a predicted point, and integrates it.
 */
using UnityEngine;

public class SmoothFollower
{

  private Vector3 targetPosition;
  private Vector3 position;
  private Vector3 velocity;

  private float smoothingTime;
  private float prediction;

  public SmoothFollower(float smoothingTime)
  {
    this.targetPosition = Vector3.zero;
    this.position = Vector3.zero;
    this.velocity = Vector3.zero;
    this.smoothingTime = smoothingTime;
    // velNew times prediction adds the target's displacement over that many seconds.
    this.prediction = 1.0f;
  }

  public SmoothFollower(float smoothingTime, float prediction)
  {
    this.targetPosition = Vector3.zero;
    this.position = Vector3.zero;
    this.velocity = Vector3.zero;
    this.smoothingTime = smoothingTime;
    this.prediction = prediction;
  }

  public Vector3 Update(Vector3 targetPositionNew, float deltaTime)
  {
    Vector3 velNew = (targetPositionNew - targetPosition) / deltaTime;
    targetPosition = targetPositionNew;

    // Capped at 1; with smoothingTime 0.5 and deltaTime 0.1, interp is 0.2, keeping 80% of the old
    // velocity.
    float interp = Mathf.Min(1.0f, deltaTime / smoothingTime);
    velocity = velocity * (1.0f - interp) + (targetPosition + velNew * prediction - position) * interp;

    position += velocity * Time.deltaTime;

    return position;
  }

  public Vector3 Update(Vector3 targetPositionNew, float deltaTime, bool reset)
  {
    // Snapping all state avoids a huge velocity estimate after a teleport.
    if (reset)
    {
      targetPosition = targetPositionNew;
      position = targetPositionNew;
      velocity = Vector3.zero;

      return position;
    }

    return Update(targetPositionNew, deltaTime);
  }

  public Vector3 GetPosition()
  {
    return position;
  }

  public Vector3 GetVelocity()
  {
    return velocity;
  }
}
