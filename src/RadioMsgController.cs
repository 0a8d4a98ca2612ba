/*
 * Shows queued radio messages one at a time, each for its Duration, and raises DisplayMessageEvent
 * as each begins. Update counts _left down; when it runs out, the next queued message is shown,
 * or, with the queue empty, the last Objective message.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Says the queued radio messages one after another, each for its duration; the last objective
/// message is said again when the queue runs out.
/// </summary>
public class RadioMsgController : MonoBehaviour
{
    private readonly Queue<RadioMsg> _queue = new Queue<RadioMsg>();
    private RadioMsg _current;
    private RadioMsg _objective;
    private float _left;

    public event Action<RadioMsg> DisplayMessageEvent;

    public void EnqueueMsg(RadioMsg msg)
    {
        // Clearing the queue and zeroing the time left lets the next Update show this message at
        // once.
        if (msg.Interrupt)
        {
            _queue.Clear();
            _left = 0f;
        }
        _queue.Enqueue(msg);
    }

    public void Clear()
    {
        _queue.Clear();
        _current = null;
        _objective = null;
        _left = 0f;
    }

    private void Update()
    {
        _left -= Time.deltaTime;
        if (_left > 0f)
        {
            return;
        }
        if (_queue.Count > 0)
        {
            Display(_queue.Dequeue());
        }
        else if (_objective != null && _current != _objective)
        {
            // After the objective is shown again, _current equals _objective, so it is repeated
            // only once until another message is shown.
            Display(_objective);
        }
    }

    private void Display(RadioMsg msg)
    {
        _current = msg;
        _left = msg.Duration;
        if (msg.Objective)
        {
            _objective = msg;
        }
        if (DisplayMessageEvent != null)
        {
            DisplayMessageEvent(msg);
        }
    }
}
