/*
 * Sets the default behaviour for every calculator state. Each keypad action or table value arrives
 * as a virtual call with the Calc it acts on, and most defaults do nothing. A subclass overrides
 * only the actions it reacts to.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace MuxCalc
{
    // base CalcState class
    public class CalcState
    {
        protected CalcState() {}
        public static CalcState SharedCalcState() { return null; }
        public virtual void OnTypedOperator(Calc calc, String str) {}
        public virtual void OnTypedEqual(Calc calc, String str) {}
        public virtual void OnTypedDigit(Calc calc, String str) {}
        public virtual void OnTypedPeriod(Calc calc, String str){}
        public virtual void OnTypedDelete(Calc calc, String str){}
        /// <summary>
        /// Clear-all resets the whole Calc in any state that keeps this default.
        /// </summary>
        public virtual void OnTypedClearAll(Calc calc, String str){ calc.Reset(); }
        public virtual void OnTypedInvertSign(Calc calc, String str){}
        public virtual void OnTypedUnknown(Calc calc, String str){}
        public virtual void OnChangeValue(Calc calc, Double val)
        {
            // Shows the value and stores it as the left operand, clears the operator, then
            // switches to ResultState.
            calc.textFieldCtrl.UpdateDisplay(calc.operandX = val);
            calc.operatr = "";
            calc.ChangeState(ResultState.SharedCalcState());
        }
        public virtual void OnAddValue(Calc calc, Double val) { }
        public virtual void OnTypedReset(Calc calc, String str)
        {
            // The R key leaves the Calc untouched and only posts this notification.
            NotificationCenter.NotificationCenterManager.Instance.PostNotification(Constants.kSelectResetModeNotification);
        }
    }
}
