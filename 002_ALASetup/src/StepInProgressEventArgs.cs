/*
 * What Install, Uninstall and VersionUpdation report before each step: the text to show and,
 * when the step failed, Revert, which tells the form to show the failure.
 */
using System;

namespace ALASetup
{
    public class StepInProgressEventArgs : EventArgs
    {
        public bool Revert { get; set; }

        public string MessageToDisplay { get; set; }
    }

    public delegate void StepInProgressHandler(object sender, StepInProgressEventArgs e);

    public delegate void UnInstallStepInProgressHandler(object sender, StepInProgressEventArgs e);

    public delegate void UpdationStepInProgressHandler(object sender, StepInProgressEventArgs e);
}
