/*
 * Base parser for decrypted replies. It reads the status field; for 200 it swaps the stored JSON
 * for its data object and marks success. Subclasses call it first and then read from responseJson
 * or reparse the raw text.
 */
using System.Collections.Generic;
using MiniJSON;

public class APIResponse {
	public const string MESSAGE = "message";
	public const string ACTION = "action";
	public const string IS_FORCE_UPDATE = "is_force_update";
	public const string TYPE = "type";
	public const string URL = "url";
	public const string ACTION_TYPE = "action_type";
	public const string ACTION_TEXT = "action_text";
	public const string ACTION_LINK = "action_link";
	
	protected Dictionary < string, object > responseJson;
	public string responseStatus;
	protected string errorMsg;
	protected bool success;
	
	public APIResponse(){
	}
	
	public string getErrorMsg() {
		return this.errorMsg;
	}
	
	public bool isSuccess() {
		return this.success;
	}
	
	public virtual bool parseResponse(string json) {
		if (string.IsNullOrEmpty(json)) {
			errorMsg = "Json string is null or empty";
			return false;
		}
		
		this.responseJson = (Dictionary < string, object >) Json.Deserialize(json);
		this.success = false;
		
		if(this.responseJson != null){
			this.responseStatus = Parser.GetString( this.responseJson, "status", string.Empty);
			
			// True means only that the text was a JSON object. Statuses 426, 503, 423 and any
			// other also return true with success false, so callers must check isSuccess and
			// responseStatus. Only unlisted statuses fill errorMsg from the message field.
			if( this.responseStatus == "200"){
				this.responseJson = Parser.GetDict( this.responseJson, "data" );
				this.success = true;
				return true;
			}else if( this.responseStatus == "426"){
				return true;
			}else if( this.responseStatus == "503"){
				return true;
			}else if( this.responseStatus == "423"){
				return true;
			}else {
				errorMsg = Parser.GetString(this.responseJson, MESSAGE,string.Empty);
				return true;
			}
		}else{
			errorMsg = "Cannot convert json string to json object";
		}
		Logger.d (errorMsg);
		return false;
	}
}
