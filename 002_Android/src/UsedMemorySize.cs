/*
 * Reports managed plus profiler heap usage in kilobytes, or megabytes.
 */
using UnityEngine;

public class UsedMemorySize
{
    static AndroidJavaClass plugin = new AndroidJavaClass("com.solvarel.memorychecker.Main");

    public static float GetUsedMemorySize()
    {
        float usedMem = 0;

        // Bytes divided by 1024: 2,097,152 bytes gives 2048 KB, and 2 MB below.
        usedMem = (System.GC.GetTotalMemory(false) + Profiler.usedHeapSize) / 1024.0f;

        return usedMem;
    }

    public static float GetUsedMemorySizeMB()
    {
        float usedMemMB = GetUsedMemorySize() / 1024.0f;
        return usedMemMB;
    }
}
