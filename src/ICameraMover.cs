/*
 * Declares the two camera mover modes and the interface through which a camera mover is driven.
 */
using UnityEngine;
public enum MoverModes {
    SmoothBlockTranslation,
    ObjectFollow
}

public interface ICameraMover
{
    void Update();

    void AttachCamera(Camera camera);

    void SetTrigger(CameraTrigger trigger);

    void StopMovement();

    void ResetState();

    void SetPreviousMover(ICameraMover prev);

    bool isMoving { get; }
}
