/*
 * Appends the text typed on the end-of-expo screen as one line to Email/email.txt under Unity's
 * persistent data path, then calls _GoToMainMenu, which has an empty body. An empty field writes
 * nothing but still reaches that call.
 */
using System.IO;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TG_EndExpoUI : MonoBehaviour
{
    public InputField emailInputField;
    public Button submitButton;
    
    private void Awake()
    {
        submitButton.onClick.AddListener(_SubmitEmail);
    }

    public void _GoToMainMenu()
    {
    }

    public void _SubmitEmail()
    {
        if (emailInputField.text != "")
        {
            string dataPath = Application.persistentDataPath;

            // For a data path P this builds P/Email/ with the platform separator; CreateDirectory
            // does nothing if the folder already exists.
            string path = dataPath + Path.DirectorySeparatorChar  + "Email" + Path.DirectorySeparatorChar;

            Directory.CreateDirectory(path);

            path = path + "email.txt";

            string email = emailInputField.text;

            // The first submission creates the file, and later ones append, so each address ends
            // up on its own line.
            if (!File.Exists(path))
            {
                using (StreamWriter sw = File.CreateText(path))
                {
                    sw.WriteLine(email);
                }
            }
            else
            {
                using (StreamWriter sw = File.AppendText(path))
                {
                    sw.WriteLine(email);
                }
            }
        }

        _GoToMainMenu();
    }
}
