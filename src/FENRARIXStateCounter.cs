/*
 * Runs a finish action once a set of tasks is complete. Progress is tracked either as named flags
 * or as a count against a target. After the action fires, ClearState resets the counter.
 */
using System;
using System.Collections.Generic;

public class FENRARIXStateCounter
{
    private Action finishAction;

    private Dictionary<string, bool> state = new Dictionary<string, bool>();

    public FENRARIXStateCounter(Action finishAction)
    {
        this.finishAction = finishAction;
    }

    private int _count;
    private int _maxCount;

    public FENRARIXStateCounter(int round, Action finishAction)
    {
        _count = 0;
        _maxCount = round;
        this.finishAction = finishAction;
    }

    public void AddState(string name)
    {
        state.Add(name, false);
    }

    public void CheckPoint(string name)
    {
        // The indexer adds an unregistered name as done, so the loop below always sees at least
        // one entry.
        state[name] = true;

        foreach (bool check in state.Values)
        {
            if (!check)
                return;
        }

        // With no finish action nothing is cleared, and each later checkpoint repeats the check.
        if (finishAction != null)
        {
            finishAction();

            ClearState();
        }
    }

    public int CurrentPoint()
    {
        return _count;
    }

    /// <summary>
    /// getter for _maxCount.
    /// </summary>
    public int Count()
    {
        return _maxCount;
    }

    /// <summary>
    /// The number of checkpoints still needed before the finish action fires.
    /// </summary>
    public int Total()
    {
        return _maxCount - _count;
    }

    public void AddPoint()
    {
        _maxCount++;
    }

    public void CheckPoint()
    {
        // Example: created with round 3, the third call reaches 3 >= 3 and fires. With the
        // action-only constructor the target is 0, so the first call fires.
        _count++;
        if (_count >= _maxCount)
        {
            if (finishAction != null)
            {
                finishAction();

                ClearState();
            }
        }
    }

    public void RemoveSize(int size)
    {
        if (_count > 0)
        {
            _count -= size;
            _count = (_count < 0) ? 0 : _count;
        }
    }

    public void ClearState()
    {
        _count = 0;
        _maxCount = 0;
        finishAction = null;
        state = null;
    }
}
