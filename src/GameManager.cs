/*
 * Holds one shared record of the simulation's state: tube mode and stage, equipment stage,
 * procedure flags, camera toggles, calibration, and the real tube's offsets and movement state.
 * One instance is built when the class is first used and returned by GetInstance, so callers going
 * through it read and write the same fields. Each value is kept through a plain setter and getter
 * with no validation, clamping or change notice, so any int or float passed in is stored as given
 * and other code must poll for changes. Every field starts at zero or false except calibration,
 * which starts true.
 */
using UnityEngine;

public class GameManager {

    // static object initiated at runtime
    private static GameManager m_GameManager = new GameManager();

    private int tubeMode = 0; 
    private int tubeStage = 0; //0: start (initial state), 1: cap of the tube is removed, 2: cap is removed and some air is aspirated using the serynge, 3: volume of air is discharged, 4: tip is removed, 5: tip is replaced, 6: Hand Grabbing Horizontal
    private int equipmentStage = 0; //0: start (initial state), 1: equipment attached clockwise, 2: equipment detached counterclockwise
    private bool resetProcedure = false;
    private bool tubeModeLock = false; 
    private bool decisionPoint = false;
    private bool bubblePoint = false;
    private bool liquidSuctionPoint = false;
    private int currentMode = 0;
    private int simulationMode = 0;
    private bool isTopCamOn = false;
    private bool isSideCamOn = false;
    private bool isRealTubeActive = false;
    private float realTubeOffset = 0.0f;
    private float realTubeThresholdOffset = 0.0f;
    private int still_OR_insert_OR_retract = 0; 

    /// <summary>
    /// Starts true, unlike the other flags, so isCalibrating reports true until
    /// setCalibratingMode(false) is called.
    /// </summary>
    private bool m_calibrating = true;
    /// <summary>
    /// Value types pairing an enabled flag with a name; a copy taken from one does not write back
    /// to the original.
    /// </summary>
    public struct action
    {
        public bool enabled;
        public string name;
    };
    public struct equipment
    {
        public bool enabled;
        public string name;
    };



    /// <summary>
    /// Returns the instance made at class initialization each time; it is never null.
    /// </summary>
    public static GameManager GetInstance()
    {
        return m_GameManager;
    }

    public int getTubeMode()
    {
        return tubeMode;
    }

    public void setTubeMode(int mode)
    {
        tubeMode = mode;
    }

    public int getTubeStage()
    {
        return tubeStage;
    }

    public void setTubeStage(int stage)
    {
        tubeStage = stage;
    }

    public void setResetProcedure(bool reset)
    {
        resetProcedure = reset;
    }

    public bool getResetProcedure()
    {
        return resetProcedure;
    }   

    /// <summary>
    /// Stores the flag only; setTubeMode does not read it, so code that honours the lock must check
    /// getLockOfTubeMode before changing the mode.
    /// </summary>
    public void setLockTubeMode(bool LockTubeMode)
    {
        tubeModeLock = LockTubeMode;
    }

    public bool getLockOfTubeMode()
    {
        return tubeModeLock;
    }

    public void setDecisionPoint(bool atThePoint)
    {
        decisionPoint = atThePoint;
    }

    public bool getAtDecisionPoint()
    {
        return decisionPoint;
    }

    public void setBubblePoint(bool theBubblePoint)
    {
        bubblePoint = theBubblePoint;
    }

    public bool getAtBubblePoint()
    {
        return bubblePoint;
    }

    public void setLiquidSuctionPoint(bool theLiquidSuctionPoint)
    {
        liquidSuctionPoint = theLiquidSuctionPoint;
    }

    public bool getAtLiquidSuctionPoint()
    {
        return liquidSuctionPoint;
    }
        

    public void setCurrentMode(int mode)
    {
        currentMode = mode;
    }

    public int getCurrentMode()
    {
        return currentMode;
    }

    public void setSimulationMode(int mode)
    {
        simulationMode = mode;
    }

    public int getSimulationMode()
    {
        return simulationMode;
    }

    public bool isTopCameraActive()
    {
        return isTopCamOn;
    }

    public bool isSideCameraActive()
    {
        return isSideCamOn;
    }

    public void setTopCameraActive(bool isActive)
    {
        isTopCamOn = isActive;
    }

    public void setSideCameraActive(bool isActive)
    {
        isSideCamOn = isActive;
    }

    public bool isCalibrating()
    {
        return m_calibrating;
    }

    public void setCalibratingMode(bool calibrating)
    {
        m_calibrating = calibrating;
    }

    public void setEquipmentStage(int stage)
    {
        equipmentStage = stage;
    }

    public int getEquipmentStage()
    {
        return equipmentStage;
    }

    public void setRealTubeActive(bool active)
    {
        isRealTubeActive = active;
    }

    public bool getIsRealTubeActive()
    {
        return isRealTubeActive;
    }

    public void setRealTubeOffset(float offset)
    {
        realTubeOffset = offset;
    }

    public float getRealTubeOffset()
    {
        return realTubeOffset;
    }

    public void setRealTubeThresholdOffset(float threshold)
    {
        realTubeThresholdOffset = threshold;
    }

    public float getRealTubeThresholdOffset()
    {
        return realTubeThresholdOffset;
    }

    /// <summary>
    /// Shares its field with getRealTube_MovementState despite the different names; values outside
    /// the listed codes are stored unchanged.
    /// </summary>
    public void setRealTube_CurrentState(int StillInsertRetract) //0: still (not moving), 1: inserting equipment, 2: retracting equipment
    {
        still_OR_insert_OR_retract = StillInsertRetract;
    }

    public int getRealTube_MovementState()
    {
        return still_OR_insert_OR_retract;
    }

    ~GameManager()
    {
    }

}
