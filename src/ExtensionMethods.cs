/*
 * Linearly remaps a float from one range to another.
 */
using UnityEngine;
 
public static class ExtensionMethods {  
 
    /// <summary>
    /// Example: 5 mapped from 0..10 to 0..100 gives 50.
    /// </summary>
    public static float Map(this float value, float from1, float to1, float from2, float to2) {
        return (value - from1) / (to1 - from1) * (to2 - from2) + from2;
    }
 
}
