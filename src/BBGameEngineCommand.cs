/*
 * Runs named scripted commands against the current character. A raw string is split on '_': the
 * first piece selects the command, and for doubleItemQuantity the second piece is the item ID.
 * Unknown names do nothing. The commands read item lists and texts from config keys and change the
 * inventory through pickup and drop calls.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;



public class BBGameEngineCommand : MonoBehaviour
{

	/// <summary>
	/// Example: "doubleItemQuantity_Gold" calls doubleItemQuantity("Gold"). Because of the split,
	/// an item ID that contains '_' passes only its first part, and a command with no second piece
	/// is ignored.
	/// </summary>
	public static void handleCommand( string raw )
	{
		string[] splitUp = raw.Split( '_' );
		
		if( splitUp[ 0 ] == "setMaxStats" ){
			setMaxStats();
			return;
		}
	
		if( splitUp[ 0 ] == "halfStamina" ){
			halfStamina();
			return;
		}
	
		if( splitUp[ 0 ] == "doubleItemQuantity" && splitUp.Length > 1 ){
			doubleItemQuantity( splitUp[ 1 ] );
			return;
		}
	
		if( splitUp[ 0 ] == "forestSection370RandomDrop" ){
			forestSection370RandomDrop();
			return;
		}
	
		if( splitUp[ 0 ] == "forestSection360TypeCount" ){
			forestSection360TypeCount();
			return;
		}

		if( splitUp[ 0 ] == "HoHSkillLuckSwap" ){
			HoHSkillLuckSwap();
			return;
		}
	}	
	
	
	/// <summary>
	/// Records the current Luck, Skill and Stamina as max_ items by picking up the same quantities.
	/// </summary>
	public static void setMaxStats(){
		BBCharacter character = BBGameController.instance.character;

		BBInventoryItem luckItem = character.inventoryItem( "Luck" );
		BBInventoryItem skillItem = character.inventoryItem( "Skill" );
		BBInventoryItem staminaItem = character.inventoryItem( "Stamina" );
		
		// Maximum Stats
		character.pickupItemWithID( "max_" + luckItem.gameID, luckItem.quantity );
		character.pickupItemWithID(  "max_" + skillItem.gameID , skillItem.quantity );
		character.pickupItemWithID(  "max_" + staminaItem.gameID, staminaItem.quantity );
	}
	
	
	public static void halfStamina(){
		BBCharacter character = BBGameController.instance.character;

		// Integer division rounds down the amount dropped: 7 stamina drops 3.
		character.dropItemWithID( "Stamina" , character.inventoryItemQuantity( "Stamina" ) /2 );
	}
	
	public static void doubleItemQuantity( string gameID ){
		BBCharacter character = BBGameController.instance.character;

		// Picking up the quantity already held doubles it: 4 becomes 8, and 0 stays 0.
		character.pickupItemWithID( gameID, character.inventoryItemQuantity( gameID ) );
	}
	
	/// <summary>
	/// Counts the items whose type is in the configured comma list and gives that count as
	/// "TypeCountFilter". The pieces are not trimmed, so a space after a comma becomes part of the
	/// type name.
	/// </summary>
	public static void forestSection360TypeCount(){
		string rawTypes = BBConfigManager.instance.stringForKey( "forestSection360TypeCount types" );
		string[] splitUp = rawTypes.Split( ',' );
		List<string> types = new List<string>();
		foreach( string s in splitUp ){
			types.Add( s );
		}

		List<BBInventoryItem> filteredItems = BBGameController.instance.character.allItemsWithTypes( types );
		int count = filteredItems.Count;
		
		Debug.Log( "forestSection360TypeCount: "+ count );
		BBGameController.instance.character.pickupItemWithID( "TypeCountFilter" , count );
	}
	
	
	/// <summary>
	/// Only the configured IDs the character holds are candidates. Random.Range with int bounds
	/// excludes the top, so with 3 candidates the index is 0, 1 or 2. One of the chosen item is
	/// dropped, and a popup names it. The popup has a single button whose action does nothing on
	/// its own.
	/// </summary>
	public static void forestSection370RandomDrop(){
		string rawTypes = BBConfigManager.instance.stringForKey( "forestSection370RandomDrop gameIDs" );
		string[] splitUp = rawTypes.Split( ',' );
		
		ArrayList availableGameIDs = new ArrayList();
		foreach( string gameID in splitUp)
		{
			if( BBGameController.instance.character.inventoryItemQuantity( gameID ) > 0 ){
				availableGameIDs.Add( gameID );
			}
		}
		
		if( availableGameIDs.Count == 0 ){
			return;
		}
		
		int rndID = UnityEngine.Random.Range( 0, availableGameIDs.Count );
		// A copy read before the drop, so the popup can still describe the item after it is gone.
		BBInventoryItem prevItem = BBGameController.instance.character.inventoryItem( availableGameIDs[ rndID ] as string ).deepCopy();
		BBGameController.instance.character.dropItemWithID( availableGameIDs[ rndID ] as string , 1 );

		if( prevItem == null ){
			return;
		}		
		
		string notice = BBConfigManager.instance.stringForKey( "forestSection370RandomDrop notice" );
		notice = notice.Replace( "<insert>" , prevItem.inventoryDescription() );
		
		BBUIPopupPanel.sharedPopupPanel.setPopupContents( notice );
		BBUIPopupPanel.sharedPopupPanel.buttonCount = 1;
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel( 0, BBConfigManager.instance.stringForKey( "forestSection370RandomDrop ok" ) );
		Action aAction = ()=>{ return; };
		BBUIPopupPanel.sharedPopupPanel.setButtonAction( 0, aAction ); 
	    BBUIPopupPanel.sharedPopupPanel.showPopup();
	}
	
	
	/// <summary>
	/// Swaps the pre-bonus values of Skill and Luck, then those of max_Skill and max_Luck, and
	/// calls refreshStats so the bonuses are applied again. Example: Skill 10 and Luck 7 become
	/// Skill 7 and Luck 10.
	/// </summary>
	public static void HoHSkillLuckSwap(){
		BBInventoryItem luckItem = BBGameController.instance.character.inventoryItem( "Luck" );
		BBInventoryItem skillItem = BBGameController.instance.character.inventoryItem( "Skill" );
		
		int storeValue = skillItem.preBonusQuantity;
		skillItem.resetQuantity( luckItem.preBonusQuantity );
		luckItem.resetQuantity( storeValue );
		
		
		
		BBInventoryItem maxLuckItem = BBGameController.instance.character.inventoryItem( "max_Luck" );
		BBInventoryItem maxSkillItem = BBGameController.instance.character.inventoryItem( "max_Skill" );
		
		storeValue = maxSkillItem.preBonusQuantity;
		maxSkillItem.resetQuantity( maxLuckItem.preBonusQuantity );
		maxLuckItem.resetQuantity( storeValue );
		
		
		BBGameController.instance.character.refreshStats();

		
	}	
	
	
}
