/*
 * Runs a three-step Google+ flow. Show opens step1, and step1's Hided event opens step2, wired in
 * Start. IsShowing is true while any of the three steps is showing.
 */
using UnityEngine;

public class GooglePlusPopup : MonoBehaviour
{
    [SerializeField]
    protected AnimatedPopup step1;
    [SerializeField]
    protected AnimatedPopup step2;
    [SerializeField]
    protected AnimatedPopup step3;

    public bool IsShowing
    {
        get { return step1.IsShowing || step2.IsShowing || step3.IsShowing; }
    }

    protected void Start()
    {
        step1.Hided += step2.Show;
    }

    public void Show()
    {
        step1.Show();
    }
}
