/*
 * Describes one timed stage of an event: in, main and out durations, current state, and a
 * delegate. State values rise in steps of 10 in stage order, so they can be compared.
 */
using System;
using UnityEngine;

[Serializable]
public class NeckenEventStage
{
    public enum DurationState { NotStarted = 0, InDuration = 10, Duration = 20, OutDuration = 30, Done = 40 }

    public float InDuration;
    public float Duration;
    public float OutDuration;
    public DurationState State;
    public NeckenLevelManager.EventStageDelegate MethodDelegate;
}
