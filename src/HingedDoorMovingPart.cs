/*
 * Swings a door part about one local axis between closedAngle and openedAngle. SetClosed only
 * flips isClosed. Update then turns the part toward the matching angle at speed degrees per
 * second, shaking the current camera and playing the open or close clip while it moves.
 * SetClosedInstant jumps there at once. Because the component runs in edit mode, Update outside
 * play just snaps the rotation to the target, so editing isClosed or the angles previews the pose.
 */
using UnityEngine;

[ExecuteInEditMode]
public class HingedDoorMovingPart : DoorMovingPart
{
    public enum Axis { X, Y, Z };
    public Axis axis = Axis.Y;

    public float speed = 1;
    [Range(-180, 180)]
    public float openedAngle;
    [Range(-180, 180)]
    public float closedAngle;

    public bool isClosed;

    public float movementShakeAmount = 0;

    AudioSource audioSource;
    public AudioClip open;
    public AudioClip close;

    public void Awake()
    {
        // Adds an AudioSource if none exists so that Update can always assign a clip and play it.
        this.audioSource = this.GetComponent<AudioSource>();

        if (this.audioSource == null)
        {
            this.audioSource = this.gameObject.AddComponent<AudioSource>();
        }
    }

    public override void SetClosed(bool isClosed)
    {
        this.isClosed = isClosed;
    }

    public override void SetClosedInstant(bool isClosed)
    {
        this.isClosed = isClosed;

        float angle = isClosed ? closedAngle : openedAngle;

        // Only the chosen axis gets the angle; with axis Y and angle 90 this is Euler(0, 90, 0).
        this.transform.localRotation = Quaternion.Euler(
            axis == Axis.X ? angle : 0,
            axis == Axis.Y ? angle : 0,
            axis == Axis.Z ? angle : 0);

        this.SetCarvingEnabled(isClosed);
    }

    public void Update()
    {
        float angle = this.isClosed ? this.closedAngle : this.openedAngle;

        Quaternion newRotation = Quaternion.Euler(
            axis == Axis.X ? angle : 0,
            axis == Axis.Y ? angle : 0,
            axis == Axis.Z ? angle : 0);

        if (Application.isPlaying)
        {
            // For unit quaternions the dot product is 1 when they match, so a gap above 0.001
            // means the part is still turning. Example: with speed 90, a part goes from 0 to 90
            // degrees in about one second.
            if (System.Math.Abs(Quaternion.Dot(newRotation, this.transform.localRotation) - 1) > 0.001f)
            {
                EpisodeController.instance.cameras.currentCamera.AddShake(this.movementShakeAmount);

                this.transform.localRotation = Quaternion.RotateTowards(this.transform.localRotation, newRotation, this.speed * Time.deltaTime);

                this.audioSource.clip = this.isClosed ? this.close : this.open;
                if (!audioSource.isPlaying)
                {
                    audioSource.Play();
                }
            }

            // Carving is switched on only once a closing part is within 0.01 of its target, but
            // switched off as soon as the part is told to open, so paths through the doorway stay
            // open until it has finished closing.
            if (this.isClosed && System.Math.Abs(Quaternion.Dot(newRotation, this.transform.localRotation) - 1) < 0.01f &&
                !IsCarvingEnabled())
            {
                SetCarvingEnabled(true);
            }
            else if (!this.isClosed && IsCarvingEnabled())
            {
                SetCarvingEnabled(false);
            }
        }
        else
        {
            this.transform.localRotation = newRotation;
        }
    }
}
