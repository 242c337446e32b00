/*
 * Serializable holder so a row of DiamondsAnimation references can be set in the Unity inspector
 * as one array element.
 */
using System;

[Serializable]
public class DiamondsAnimationsRow
{
    public DiamondsAnimation[] cardsAnimations;
}
