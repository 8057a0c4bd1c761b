/*
 * Wraps SceneManager.LoadScene to load a scene by name; SceneNames holds scene name constants such
 * as Loading.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;
public class SceneCtrl
{
    public SceneCtrl()
    {
        
    }
    public static void LoadScene(string scenename)
    {
        SceneManager.LoadScene(scenename);
    }
}
public class SceneNames
{
    public const string Loading = "Loading";
    public SceneNames()
    {
         
    }
}
