/*
 * Data model for the windows UIManager shows, serialisable both by Unity and to XML. UIWindowList
 * gives XmlSerializer a root type: Save overwrites the file and Load reads it back. The camera and
 * animator are excluded from XML, so windows loaded from a file have them null.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

[System.Serializable]
public class UIWindowList
{
    public List<UIWindow> windowDB;

    public void Save(string path)
    {
        XmlSerializer serializer = new XmlSerializer(typeof(UIWindowList));
        // FileMode.Create truncates any existing file.
        using (FileStream streamWriter = new FileStream(path, FileMode.Create))
        {
            serializer.Serialize(streamWriter, this);
        }
    }
    public static UIWindowList Load(string path)
    {
        XmlSerializer serializer = new XmlSerializer(typeof(UIWindowList));
        XmlReaderSettings settings = new XmlReaderSettings();
        // With no resolver, the reader does not fetch external resources named in the document.
        settings.XmlResolver = null;
        using (FileStream streamReader = new FileStream(path, FileMode.Open))
        using (XmlReader xmlReader = XmlReader.Create(streamReader, settings))
        {
            return serializer.Deserialize(xmlReader) as UIWindowList;
        }
    }
}

[System.Serializable]
public class UIWindow
{
    public string reference;

    // - global display
    public string title;
    public UnityEngine.Color colorOn;
    [UnityEngine.HideInInspector]
    public UnityEngine.Color colorOff = UnityEngine.Color.gray;
    public string subtitleLeft = "Aménagements";
    public string subtitleRight = "Niveau de travaux";

    // - animation
    public  bool hasAnimation = false;

    [XmlIgnore]
    public UnityEngine.Camera linkedCamera;

    [XmlIgnore]
    public UnityEngine.Animator linkedAnimator;

    /// <summary>
    /// Trigger name passed to Animator.SetTrigger by PlayActiveAnimation.
    /// </summary>
    public string triggerParameter;

    public bool showStars;

    /// <summary>
    /// Colour of the right-hand subtitle.
    /// </summary>
    public UnityEngine.Color colorLight;

    public List<UIEntry> entries;

    // - more info : List only (graphic list shouldn't have more, otherwise simply break it into several ones)
    public bool hasMoreInfo = false;
    public string moreInfo;
    public int infoLineHeight;

    /// <summary>
    /// XmlSerializer needs a parameterless constructor; entries starts empty rather than null.
    /// </summary>
    public UIWindow ( )
    {
        colorOff = UnityEngine.Color.gray;
        entries = new List<UIEntry>();
    }

}

[System.Serializable]
public class UIEntry
{
    public string reference;

    /// <summary>
    /// Height given to this row's RectTransform.
    /// </summary>
    public int lineHeight;

    public string description;

    // - workload
    public int workLoad;
}
