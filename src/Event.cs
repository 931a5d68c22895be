/*
 * A small publish/subscribe hub: EventService keeps one lazily created instance per message type,
 * and each instance holds its handlers in a list. Callers fetch an event with GetEvent<T> and then
 * Subscribe, Unsubscribe or Publish on it; Messages declares the event types, and PROMOTION_LOADED
 * carries an Image.
 */
using System;
using System.Collections.Generic;

public abstract class EventBase
{
	private List<Action> _actions;

	protected EventBase(){}

	public void Publish()
	{
		if (_actions == null)
			return;
		// Handlers run in subscription order; a handler that subscribes to or unsubscribes from
		// this event during Publish changes the list mid-foreach, and the loop throws.
		foreach (Action action in _actions)
		{
			action.Invoke();
		}
	}

	public void Subscribe(Action action)
	{
		if (_actions == null)
			_actions = new List<Action>();

		// Duplicates are skipped by delegate equality, so the same method on the same target is
		// added once.
		if (!_actions.Contains(action))
			_actions.Add(action);

	}

	public void Unsubscribe(Action action)
	{
		if (_actions == null)
			return;

		if (_actions.Contains(action))
			_actions.Remove(action);

	}

    public void Clear()
    {
        if (_actions == null)
            return;

        _actions.Clear();
    }



}


public abstract class EventBaseArg<T>:EventBase
{
	/// <summary>
	/// Separate from the base list: the inherited parameterless Subscribe and Publish use the base
	/// list, and payload handlers use only this one.
	/// </summary>
	private List<Action<T>> _actions;

	protected EventBaseArg(){ }

	public void Publish(T payload)
	{
        if (_actions == null)
            return;
		foreach (Action<T> action in _actions)
		{
			action.Invoke(payload);	
		}
	}

	public void Subscribe(Action<T> action)
	{
		if (_actions == null)
			_actions = new List<Action<T>>();

		if (!_actions.Contains(action))
			_actions.Add(action);
	}

	public void Unsubscribe(Action<T> action)
	{
        if (_actions == null)
			return;

		if (_actions.Contains(action))
			_actions.Remove(action);
	}

    public new void Clear()
    {
        if (_actions == null)
            return;
        _actions.Clear();
        base.Clear();
    }
}

public class EventService
{
    EventService() { }

   private static readonly EventService _instance = new EventService();
   public static EventService Instance
   {
       get
       {
           return _instance;
       }
   }


	private readonly Dictionary<Type,EventBase> _eventBases = new Dictionary<Type, EventBase>();

	public T GetEvent<T>() where T:EventBase
	{
		var t =typeof(T);
		if (!_eventBases.ContainsKey(t))
		{

            // Activator needs a parameterless constructor, which each Messages type has
            // implicitly.
            EventBase instance = (EventBase)Activator.CreateInstance(typeof(T));
            _eventBases.Add(t, instance);
		}
		
		return (T)(_eventBases[t]);
	
	}


    public void ClearAll()
    {
        foreach (EventBase value in _eventBases.Values)
        {
            value.Clear();
        }

        // The instances are dropped as well, so later GetEvent calls create fresh ones, while
        // references that callers already hold keep the old ones.
        _eventBases.Clear();
    }

}


public class Messages
{
    public class PROMOTION_LOADED : EventBaseArg<UnityEngine.UI.Image> { }

    public class PROMOTION_CLICK : EventBase { }

    public class PROMOTION_CLOSE : EventBase { }

    public class ADS_INTERSTITIAL_LOADED : EventBase { }

    public class ADS_BANNER_LOADED : EventBase { }
}
