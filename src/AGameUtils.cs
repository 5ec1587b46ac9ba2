using UnityEngine;

public static class AGameUtils
{
    // Opens a feedback e-mail in the player's mail app.
    public static void SendFeedbackMail()
    {
        Application.OpenURL("mailto:?subject=Feedback");
    }
}
