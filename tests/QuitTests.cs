/*
 * Checks that a Quit component's Update raises Application.quitting only while escape is the held
 * key.
 */
using System;
using UnityEngine;
using Xunit;

public class QuitTests
{
    [Fact]
    public void HoldingEscapeQuitsAndNoKeyDoesNot()
    {
        var quit = new Quit();
        int quits = 0;
        Action count = () => quits++;
        Application.quitting += count;
        try
        {
            Input.heldKey = null;
            quit.SendMessage("Update");
            Assert.Equal(0, quits);

            Input.heldKey = "escape";
            quit.SendMessage("Update");
            Assert.Equal(1, quits);
        }
        finally
        {
            // The event and the held key are static and shared by every test. They are restored
            // even if an assertion fails.
            Application.quitting -= count;
            Input.heldKey = null;
        }
    }
}
