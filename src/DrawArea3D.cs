/*
 * Maps a canvas point into the min–max box, normalizing x and y but not z, then applies matrix to
 * the result.
 */
using UnityEngine;

public class DrawArea3D : DrawArea
{
  public Matrix4x4 matrix;

  public DrawArea3D(Vector3 min, Vector3 max, Matrix4x4 matrix)
      : base(min, max)
  {
    this.matrix = matrix;
  }

  public override Vector3 Point(Vector3 p)
  {
    Vector3 r = new Vector3((p.x - canvasMin.x) / (canvasMax.x - canvasMin.x),
    (p.y - canvasMin.y) / (canvasMax.y - canvasMin.y),
    p.z);
    return matrix.MultiplyPoint3x4(Vector3.Scale(r, max - min) + min);
  }
}
