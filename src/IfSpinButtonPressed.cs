/*
 * Answers yes when the spin button's Pressed flag is set; it reads the flag without clearing it.
 */
using HutongGames.PlayMaker;

[ActionCategory("Multi slot")]
public class IfSpinButtonPressed : ConditionState
{
    protected override bool Condition() { return spinButtonController.Pressed; }
}
