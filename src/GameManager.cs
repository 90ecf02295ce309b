/*
 * Keeps one persistent GameManager and exposes the controller components on its GameObject through
 * static properties, so any script can reach them as GameManager.Audio, GameManager.Input and so
 * on. The first instance to wake stores itself, caches each controller and survives scene loads.
 * Any later instance destroys its whole GameObject, so only the first set of controllers is used.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake and never cleared, so it decides which copy survives.
    /// </summary>
    private static GameManager instance;

    private static GeneralController generalController;
    public static GeneralController General { get { return generalController; } }
    private static SceneController sceneController;
    public static SceneController Scene { get { return sceneController; } }
    private static InterfaceController interfaceController;
    public static InterfaceController Interface { get { return interfaceController; } }
    private static InputController inputController;
    public static InputController Input { get { return inputController; } }
    private static EventController eventController;
    public static EventController Event { get { return eventController; } }
    private static RenderingController renderingController;
    public static RenderingController Rendering { get { return renderingController; } }
    private static AudioController audioController;
    public static AudioController Audio { get { return audioController; } }

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            // Each controller must sit on this same GameObject, since GetComponent looks only
            // here.
            generalController = GetComponent<GeneralController>();
            // General is initialised as soon as it is cached, before the other controllers are
            // fetched.
            generalController.Init();
            sceneController = GetComponent<SceneController>();
            interfaceController = GetComponent<InterfaceController>();
            inputController = GetComponent<InputController>();
            eventController = GetComponent<EventController>();
            renderingController = GetComponent<RenderingController>();
            audioController = GetComponent<AudioController>();
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            if (instance != this)
            {
                Destroy(gameObject);
            }
        }
    }
}
