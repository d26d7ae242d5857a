/*
 * Keeps one book section's content: reloadSectionContent replaces the stored chunks with the
 * book's tokens for the given ID.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BBEditableSection : MonoBehaviour {
    public int sectionID;
    public BBBook theBook;

    public ArrayList contentChunks = new ArrayList();

    public void reloadSectionContent(BBBook aBook, int anID) 
    {
        contentChunks.Clear();
        sectionID = anID;
        theBook = aBook;
        
        contentChunks.AddRange(aBook.sectionTokensWithID(sectionID));
	}
}
