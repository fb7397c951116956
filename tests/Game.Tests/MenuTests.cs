using StandIn;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void BootKeepsTheAppControllerAndShowsTheSplashThenTheMainMenu()
    {
        Engine.LoadScene(ExampleScenes.MainMenu);
        Engine.Step();

        Assert.NotNull(GameObject.Find("_AppController"));
        Assert.True(Active("SplashScreenUi"));

        Engine.Run(4.5f);
        Assert.True(Active("MainMenuUi"));
        Assert.False(Active("SplashScreenUi"));
    }
}
