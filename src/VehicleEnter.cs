/*
 * Every 0.3 seconds, checks whether the local player is within 1.9 units of this object and is not
 * giant. On entering that range, it records the parent vehicle as EnterableVehicle and shows the
 * enter prompt; on leaving, it hides the prompt. showedEnter stops the prompt calls from repeating
 * on each poll.
 */
using UnityEngine;
using System.Collections;
using CoverShooter;

public class VehicleEnter : MonoBehaviour
{
    MSVehicleControllerFree VehicleController;
    SynchronizeVehicle synchronizeVehicle;

    /// <summary>
    /// The vehicle whose prompt was last shown; it is not cleared when the player walks away.
    /// </summary>
    public static MSVehicleControllerFree EnterableVehicle;

    bool showedEnter;

    private void Awake()
    {
        VehicleController = GetComponentInParent<MSVehicleControllerFree>();
        synchronizeVehicle = GetComponentInParent<SynchronizeVehicle>();
    }

    /// <summary>
    /// Disabling the object stops the check, so it starts again on every enable.
    /// </summary>
    private void OnEnable()
    {
        StartCoroutine(Check());
    }


    /// <summary>
    /// A single cached wait is shared by every instance's loop, so no new object is allocated per
    /// poll.
    /// </summary>
    static WaitForSeconds w03 = new WaitForSeconds(0.3f);

    IEnumerator Check()
    {
        while (true)
        {
            yield return w03;
            if (CharacterMotor.myPlayerT && Vector3.Distance(CharacterMotor.myPlayerT.position, transform.position) < 1.9f && !CharacterMotor.myPlayer.isGigant)
            {
                if (!showedEnter)
                {
                    showedEnter = true;
                    if (EnterableVehicle != VehicleController)
                    {
                        EnterableVehicle = VehicleController;
                    }
                    GuiManager.instance.ShowEnter();
                }
            }
            else
            {
                if (showedEnter)
                {
                    showedEnter = false;
                    GuiManager.instance.HideEnter();
                }
            }
        }
    }
    /// <summary>
    /// The coroutine stops with the object, so a prompt that is still showing has to be hidden
    /// here.
    /// </summary>
    private void OnDisable()
    {
        if (showedEnter)
        {
            showedEnter = false;
            GuiManager.instance.HideEnter();
        }
    }

}
