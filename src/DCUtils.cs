/*
 * Defines small shared value types: a grid coordinate, duplicate-free event wrappers for zero, one
 * or two arguments, and serializable cost records used by the cost display code.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public struct GridVector {
	public GridVector(int _x, int _y) {
		x = _x;
		y = _y;
	}

	public int x;
	public int y;
}

/// <summary>
/// DCAction is a struct, so a copy holds its own delegate field. Handlers added to a copy are not
/// seen by the original, so store it in a field and subscribe through that field.
/// </summary>
public struct DCAction {
	event Action onAction;
	/// <summary>
	/// Adding checks the current invocation list and skips a handler that is already present, so a
	/// method subscribed twice still runs once per doAction. Removing a handler that is absent does
	/// nothing.
	/// </summary>
	public event Action OnAction {
		add { if (onAction == null || !onAction.GetInvocationList().Contains(value))
			onAction += value;  }
		remove { if( onAction != null && onAction.GetInvocationList().Contains(value) )
			onAction -= value; }
	}
	/// <summary>
	/// JustAction clears every existing handler before adding, which leaves the given handler as
	/// the only subscriber.
	/// </summary>
	public event Action JustAction {
		add { onAction = null; onAction += value; }
		remove { onAction -= value; }
	}
	public void doAction( ) {
		if(onAction != null)
			onAction();
	}
}

public struct DCAction<T> {
	event Action<T> onAction;
	public event Action<T> OnAction {
		add { if (onAction == null || !onAction.GetInvocationList().Contains(value))
			onAction += value;  }
		remove { if( onAction != null && onAction.GetInvocationList().Contains(value) )
			onAction -= value; }
	}
	public event Action<T> JustAction {
		add { onAction = null; onAction += value; }
		remove { onAction -= value; }
	}
	public void doAction(T arg) {
		if(onAction != null)
			onAction(arg);
	}
}

public struct DCAction<T, U> {
	event Action<T, U> onAction;
	public event Action<T, U> OnAction {
		add { if (onAction == null || !onAction.GetInvocationList().Contains(value))
			onAction += value;  }
		remove { if( onAction != null && onAction.GetInvocationList().Contains(value) )
			onAction -= value; }
	}
	public event Action<T, U> JustAction {
		add { onAction = null; onAction += value; }
		remove { onAction -= value; }
	}
	public void doAction(T arg, U arg2) {
		if(onAction != null)
			onAction(arg, arg2);
	}
}

[System.Serializable]
public class DCCost{
	public DCCostType type;
	public ObscuredInt amount;

	public DCCost(){
		type = DCCostType.gem;
		amount = 0;
	}

	public DCCost(DCCostType cType, int amt = 0){
		type = cType;
		amount = amt;
	}

	/// <summary>
	/// p is the discount fraction, so amount 95 with p 0.2 gives 76. Ceiling rounds fractional
	/// results up, so 10 with p 0.25 gives 8.
	/// </summary>
	public DCCost GetSaleCost(float p){
		return new DCCost(type, Mathf.CeilToInt(amount*(1-p)));
	}

    public string ToString(string prefix = "", string postfix = "")
    {
        switch (type)
        {
            case DCCostType.free:
                return "Free";
            case DCCostType.notAvailable:
                return "Not available";
            default:
                return string.Empty;
        }
    }


    public string ToString(int limitCost, string prefix = "", string postfix = "")
    {
        switch (type)
        {
            case DCCostType.free:
                return "Free";
            case DCCostType.notAvailable:
                return "Not available";
            default:
                return string.Empty;
        }
    }
}

[System.Serializable]
public class DCDoubleCost{
	public DCCostType type;
	public string amountS;
	public double addBase;
	public double powBase;
	public double maxAmount;

	public DCDoubleCost(DCCostType cType, double amt = 0){
		type = cType;
		amountS = amt.ToString();
	}
	

	/// <summary>
	/// Amount parses amountS on every read. If the string is not a valid double, it logs a message
	/// and returns 0 instead of throwing.
	/// </summary>
	public double Amount{
		get{
			double a = 0;
			try{
				a = double.Parse(amountS);

			}catch{
				Debug.Log("string is not double type");	
			}
			return a;
		}
		set{
			amountS = value.ToString();	
		}
	}
}

[System.Serializable]
public class DCLevIncrease{

	public ObscuredInt lev;
	public ObscuredFloat amount;
}
