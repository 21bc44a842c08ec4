/*
 * Event bus keyed by Signal: add, remove or clear Action listeners, and Dispatch to them.
 */
using System;

public interface ISignals
{
    void AddListener(Signal signal, Action listener);
    void RemoveListener(Signal signal, Action listener);
    void RemoveAllListeners(Signal signal);
    void Dispatch(Signal signal);
}
