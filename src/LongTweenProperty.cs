/*
 * GoKit tween property that animates a long-valued member of the target. validateTarget resolves a
 * setter by property name. prepareForUse reads the current value through a getter and fixes the
 * start, end and difference. tick then writes the eased value, rounded to a long. The curve is
 * always quadratic ease-out, taken directly from GoEaseQuadraticDouble.
 */
using System;
using UnityEngine;

public class LongTweenProperty : AbstractTweenProperty, IGenericProperty
{
    System.Action<long> _setter;
    /// <summary>
    /// Kept separately because prepareForUse overwrites _endValue for from-tweens.
    /// </summary>
    protected long _originalEndValue;
    protected long _startValue;
    protected long _endValue;
    protected long _diffValue;
	private string _propertyName;

    public LongTweenProperty(string propertyName, long endValue, bool isRelative = false) : base(isRelative)
    {
        this.propertyName = propertyName;
        _originalEndValue = endValue;
    }


    #region IGenericProperty

    public string propertyName
        {
            get
            {
                return _propertyName;
            }
            private set
            {
                _propertyName = value;
            }
        }

    public override bool validateTarget(object target)
    {
        // Returns false when the helper yields no long setter for this name.
        _setter = GoTweenUtils.setterForProperty<Action<long>>(target, propertyName);

        return _setter != null;
    }


    public override void prepareForUse()
    {
        var getter = GoTweenUtils.getterForProperty<Func<long>>(_ownerTween.target, propertyName);

        // always reset these since LongTweenProperties (unity's) get reused whenever possible
        _endValue = _originalEndValue;
        
        if (_ownerTween.isFrom)
        {
            // we set the to value to the getter value during onDelayComplete but we need
            // it valid now for final diff value calcs
            _startValue = _endValue;
            _endValue = getter();
        }
        else
        {
            _startValue = getter();
        }
        
		// A relative to-tween treats the end value as the change itself. Start 100 and end 50 give
		// a diff of 50, finishing at 150. A plain to-tween from 100 to 50 has a diff of -50.
		if (_isRelative && !_ownerTween.isFrom)
        {
            _diffValue = _endValue;
        }
        else
        {
            _diffValue = _endValue - _startValue;
        }
    }

    public override void tick(float totalElapsedTime)
    {
		// Example: start 0, diff 1000, duration 2 and elapsed 1 give 750.
		double t = GoEaseQuadraticDouble.EaseOut(totalElapsedTime, _startValue, _diffValue, _ownerTween.duration);
		// Math.Round rounds halves to even, so 2.5 becomes 2.
		_setter((long)Math.Round(t));
    }
    #endregion
}
