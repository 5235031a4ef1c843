/*
 * Contract for objects that expose a start time and an end time as long values.
 */
using UnityEngine;

public interface IObjectWithTime
{
    long StartDate();
    long EndDate();
}
