/*
 * Stores one piece of text in several languages together with the translation type and key that go
 * with it. Languages are plain strings matched exactly, and GetContent falls back to the "en"
 * entry when the requested language yields nothing.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class TG_TextContent
{
    [Serializable]
    public class ContentText
    {
        public string m_Language;
        public string m_Content;
    
        public ContentText(string language, string content)
        {
            this.m_Language = language;
            this.m_Content = content;
        }
    }
    
    public string m_TranslationType;
    public string m_TranslationKey;
    
    public List<ContentText> m_ContentTextList = new List<ContentText>();
    
    public void ChangeTranslationType(string newTranslationType)
    {
        m_TranslationType = newTranslationType;
    }
    
    public void ChangeTranslationKey(string newTranslationKey)
    {
        m_TranslationKey = newTranslationKey;
    }
    
    public void AddContent(string language, string content)
    {
        ContentText contentText = new ContentText(language, content);
        
        m_ContentTextList.Add(contentText);
    }
    
    /// <summary>
    /// Updates the first entry whose language matches and stops; if none matches a new entry is
    /// appended, so repeated calls never create duplicates.
    /// </summary>
    public void ModifyContent(string language, string content)
    {
        for (int i = 0; i < m_ContentTextList.Count; i++)
        {
            if (m_ContentTextList[i].m_Language == language)
            {
                m_ContentTextList[i].m_Content = content;
                return;
            }
        }
        
        AddContent(language, content);
    }
    
    /// <summary>
    /// Adds the given object itself, so later changes to it show up in this list.
    /// </summary>
    public void AddContent(ContentText contentText)
    {
        m_ContentTextList.Add(contentText);
    }
    
    /// <summary>
    /// Replaces the whole list with new ContentText copies, so editing the source list afterwards
    /// leaves this one unchanged.
    /// </summary>
    public void AddContentBulk(List<ContentText> contentTextList)
    {
        m_ContentTextList = new List<ContentText>();
        foreach (var ct in contentTextList)
        {
            ContentText freshContent = new ContentText(ct.m_Language, ct.m_Content);
            m_ContentTextList.Add(freshContent);
        }
    }
    
    public string GetContent(string language = "")
    {
        string content = "";

        // With duplicate languages, the last matching entry wins because the loop does not stop
        // early.
        for (int i = 0; i < m_ContentTextList.Count; i++)
        {
            if (m_ContentTextList[i].m_Language == language)
            {
                content = m_ContentTextList[i].m_Content;
            }
        }
        
        // The "en" fallback also runs when the requested language exists but its content is empty.
        // If there is no "en" entry either, the result is "".
        if (content == "")
        {
            for (int i = 0; i < m_ContentTextList.Count; i++)
            {
                if (m_ContentTextList[i].m_Language == "en")
                {
                    content = m_ContentTextList[i].m_Content;
                }
            }
        }

        return content;
    }
}
