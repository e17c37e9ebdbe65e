/*
 * Four singleton states form the calculator's input state machine. Each one reacts to typed keys
 * by editing the shared Calc's display, its operandX, operandY and operatr fields, and by calling
 * ChangeState. The path runs from DigitsXState (first operand) to OperatorState (operator chosen)
 * on an operator key, then to DigitsYState on the first digit. An operator or equal key in
 * DigitsYState stores Calculate's result in operandX and moves to OperatorState or ResultState.
 * Each state has a private constructor and one static instance, so all data lives in Calc.
 */
namespace MuxCalc
{
	public class DigitsXState : CalcState 
	{
		static private DigitsXState instance = new DigitsXState();

		public static DigitsXState SharedCalcState() 
		{return instance;}

		private DigitsXState() { }

		/// <summary>
		/// The display value is stored in operandX before switching. OperatorState then clears the
		/// display on the next digit instead of appending to it.
		/// </summary>
		public override void OnTypedOperator(Calc calc, string str)
		{
			calc.operandX = calc.textFieldCtrl.ValueFromDisplay();
			calc.operatr  = str;
			calc.ChangeState(OperatorState.SharedCalcState());
		}

		/// <summary>
		/// With no pending operator, equal takes the display value itself as the result and writes
		/// it back through UpdateDisplay.
		/// </summary>
		public override void OnTypedEqual(Calc calc, string str)
		{
			calc.operandX = calc.textFieldCtrl.ValueFromDisplay();
			calc.UpdateDisplay(calc.operandX);
			calc.operatr = "";
			calc.ChangeState(ResultState.SharedCalcState());
		}

		public override void OnTypedDigit(Calc calc, string str)
		{
			calc.textFieldCtrl.AddDigitToDisplay(str);
		}

		public override void OnTypedPeriod(Calc calc, string str)
		{
			calc.textFieldCtrl.AddPeriodToDisplay(str);
		}
    
		public override void OnTypedDelete(Calc calc, string str)
		{
			calc.textFieldCtrl.RemoveLastDigitFromDisplay();
		}

		public override void OnTypedInvertSign(Calc calc, string str)
		{
			calc.textFieldCtrl.InvertSign();
		}

		/// <summary>
		/// The value is added to the number shown: with 5 on the display and val 3, operandX
		/// becomes 8 and 8 is shown. The state does not change.
		/// </summary>
		public override void OnAddValue(Calc calc, double val)
		{
			calc.operandX = calc.textFieldCtrl.ValueFromDisplay() + val;
			calc.UpdateDisplay(calc.operandX);
		}
	}

	public class OperatorState : CalcState
	{
		static private OperatorState instance = new OperatorState();

		public static OperatorState SharedCalcState() 
		{return instance;}

		private OperatorState() { }

		/// <summary>
		/// Repeated operator keys only replace the pending operator. For example, "5 + *" then "2"
		/// works as 5 * 2.
		/// </summary>
		public override void OnTypedOperator(Calc calc, string str)
		{
			calc.operatr = str;
		}

		/// <summary>
		/// Equal pressed before any second operand drops the operator without computing. The state
		/// stays OperatorState.
		/// </summary>
		public override void OnTypedEqual(Calc calc, string str)
		{
			calc.operatr = "";
		}

		/// <summary>
		/// operandX already holds the shown value, so the display can be cleared for the first
		/// digit of operandY.
		/// </summary>
		public override void OnTypedDigit(Calc calc, string str)
		{ 
			calc.textFieldCtrl.ClearDisplay();
			calc.textFieldCtrl.AddDigitToDisplay(str);
			calc.ChangeState(DigitsYState.SharedCalcState());
		}

		public override void OnTypedPeriod(Calc calc, string str)
		{ 
			calc.textFieldCtrl.ClearDisplay();
			calc.textFieldCtrl.AddPeriodToDisplay(str); 
			calc.ChangeState(DigitsYState.SharedCalcState());
		}
    
		/// <summary>
		/// The display still shows operandX here, so delete and sign inversion do nothing.
		/// </summary>
		public override void OnTypedDelete(Calc calc, string str) {}
		public override void OnTypedInvertSign(Calc calc, string str) {}

		/// <summary>
		/// operandY is set to val itself rather than to the display value plus val.
		/// </summary>
		public override void OnAddValue(Calc calc, double val)
		{
			calc.operandY = val;
			calc.UpdateDisplay(calc.operandY);
			calc.ChangeState(DigitsYState.SharedCalcState());
		}
	}

	public class DigitsYState : CalcState
	{
		static private DigitsYState instance = new DigitsYState();

		public static DigitsYState SharedCalcState() 
		{return instance;}

		private DigitsYState() { }

		/// <summary>
		/// This chains operators. "2 + 3 *" stores 3 as operandY, shows Calculate's result and
		/// keeps it as operandX, then records "*" as the pending operator.
		/// </summary>
		public override void OnTypedOperator(Calc calc, string str)
		{
			calc.operandY = calc.textFieldCtrl.ValueFromDisplay();
			calc.UpdateDisplay(calc.operandX = calc.Calculate());
			calc.operatr  = str;
			calc.ChangeState(OperatorState.SharedCalcState());
		}

		public override void OnTypedEqual(Calc calc, string str)
		{
			calc.operandY = calc.textFieldCtrl.ValueFromDisplay();
			calc.UpdateDisplay(calc.operandX = calc.Calculate());
			calc.operatr = "";
			calc.ChangeState(ResultState.SharedCalcState());
		}

		public override void OnTypedDigit(Calc calc, string str)
		{
			calc.textFieldCtrl.AddDigitToDisplay(str);
		}

		public override void OnTypedPeriod(Calc calc, string str)
		{
			calc.textFieldCtrl.AddPeriodToDisplay(str);
		}
    
		public override void OnTypedDelete(Calc calc, string str)
		{
			calc.textFieldCtrl.RemoveLastDigitFromDisplay();
		}

		public override void OnTypedInvertSign(Calc calc, string str)
		{
			calc.textFieldCtrl.InvertSign();
		}

		public override void OnAddValue(Calc calc, double val)
		{
			calc.operandY = calc.textFieldCtrl.ValueFromDisplay() + val;
			calc.UpdateDisplay(calc.operandY);
		}
	}

	public class ResultState : CalcState 
	{
		static private ResultState instance = new ResultState();

		public static ResultState SharedCalcState() 
		{return instance;}

		private ResultState() { }

		/// <summary>
		/// The result stays in operandX, so a new operator continues the calculation from it.
		/// </summary>
		public override void OnTypedOperator(Calc calc, string str)
		{
			calc.operatr = str;
			calc.ChangeState(OperatorState.SharedCalcState());
		}

		public override void OnTypedEqual(Calc calc, string str)
		{
			calc.operatr = "";
		}

		public override void OnTypedDigit(Calc calc, string str)
		{ 
			calc.textFieldCtrl.ClearDisplay();
			calc.textFieldCtrl.AddDigitToDisplay(str);
			calc.ChangeState(DigitsXState.SharedCalcState());
		}

		public override void OnTypedPeriod(Calc calc, string str)
		{ 
			calc.textFieldCtrl.ClearDisplay();
			calc.textFieldCtrl.AddPeriodToDisplay(str); 
			calc.ChangeState(DigitsXState.SharedCalcState());
		}
    
		/// <summary>
		/// Delete on a result clears the whole display and starts a fresh first operand, instead of
		/// removing one digit.
		/// </summary>
		public override void OnTypedDelete(Calc calc, string str)
		{
			calc.textFieldCtrl.ClearDisplay();
			calc.ChangeState(DigitsXState .SharedCalcState());
		}

		/// <summary>
		/// The inverted result becomes an editable first operand. operandX is updated only when a
		/// later operator or equal key reads the display.
		/// </summary>
		public override void OnTypedInvertSign(Calc calc, string str)
		{
			calc.textFieldCtrl.InvertSign();
			calc.ChangeState(DigitsXState .SharedCalcState());
		}

		/// <summary>
		/// ChangeState here re-enters ResultState itself.
		/// </summary>
		public override void OnAddValue(Calc calc, double val)
		{
			calc.operandX = calc.textFieldCtrl.ValueFromDisplay() + val;
			calc.UpdateDisplay(calc.operandX);
			calc.ChangeState(SharedCalcState());
		}
	}
}
