/*
 * Player shape that turns by a fixed angle step and decides whether an incoming color matches the
 * side it faces. Rotate moves both this transform and the duplicate toward the same target each
 * frame, and ignores calls while a turn is running. checkCollision maps the current z angle to a
 * color index through ranges and compares the result with colors.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Box : MonoBehaviour
{
    public float rotation;
    public float velocity;
    public TransformAnimator duplicate;
    public AudioClip rotationSound;
    public Vector2[] ranges;

    public Color[] colors;

    private bool control = true;


    public IEnumerator Rotate(int turn)
    {
        if (control)
        {
            control = false;
            // turn is 1 or -1 and picks the direction. For example, with z at 90, rotation 90 and
            // turn -1, the target is 0.
            Quaternion targetRotation = Quaternion.Euler(new Vector3(0, 0, this.transform.rotation.eulerAngles.z + (this.rotation * turn)));
            this.GetComponent<AudioSource>().PlayOneShot(rotationSound);

            while (transform.rotation.eulerAngles.z != targetRotation.eulerAngles.z)
            {
                this.transform.rotation = Quaternion.RotateTowards(transform.rotation, targetRotation, this.velocity * Time.deltaTime);
                // The duplicate takes the same step from its own rotation, so the two stay aligned.
                this.duplicate.transform.rotation = Quaternion.RotateTowards(this.duplicate.transform.rotation, targetRotation, this.velocity * Time.deltaTime);

                yield return null;               
            }
            // Both are snapped to the exact target after the loop, so the next turn starts from a
            // clean angle.
            transform.rotation = targetRotation;
            duplicate.transform.rotation = targetRotation;

            control = true;

        }

    }

    public bool getRotateStatus()
    {
        return control;
    }


    public float getZRotation()
    {
        return transform.rotation.eulerAngles.z;
    }

    public bool checkCollision(Color color)
    {
        Quaternion currentZRotation = transform.rotation;
        int indexColor = -1;
        for (int i = 0; i < this.ranges.Length; i++)
        {
            if (i == 0)
            {
                // Entry 0 covers the band that wraps past 0/360, so it matches when z is below x
                // or above y. For example, (45,315) matches z 10 or z 350.
                if (currentZRotation.eulerAngles.z < this.ranges[i].x || currentZRotation.eulerAngles.z > this.ranges[i].y)
                {
                    indexColor = i;
                }
                continue;
            }


            // The other entries match strictly between x and y, and a later match overrides an
            // earlier one. An angle lying exactly on a bound of every entry leaves indexColor at
            // -1, which gives false.
            if (currentZRotation.eulerAngles.z > this.ranges[i].x)
            {
                if (currentZRotation.eulerAngles.z < this.ranges[i].y)
                {
                    indexColor = i;
                }
            }
        }

        if (indexColor != -1)
        {
            if (color.Equals(this.colors[indexColor]))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }


    }

}
