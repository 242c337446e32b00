using UnityEngine;

/// <summary>
/// Обработчик клавиши ESC
/// </summary>
public class ESCHandler : MonoBehaviour
{
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
            Application.Quit();
    }
}
