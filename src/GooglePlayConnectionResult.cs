/*
 * Holds the code of a Google Play connection attempt. IsSuccess is true only when that code is
 * SUCCESS.
 */
using UnityEngine;

public class GooglePlayConnectionResult
{
    public GP_ConnectionResultCode code;
    public bool HasResolution = false;


    public bool IsSuccess {
        get {
            if(code == GP_ConnectionResultCode.SUCCESS) {
                return true;
            } else {
                return false;
            }
        }
    }
}
