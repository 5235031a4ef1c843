/*
 * Holds the path and parameter map for one request. Subclasses set the path in their constructor
 * and override getResponse to supply the parser that sendRequest uses.
 */
using System.Collections.Generic;
using MiniJSON;

public class APIRequest {
	
	private string requestURL;
	private Dictionary < string, object > requestParameters = new Dictionary < string, object > ();
	
	public APIRequest(){
	}

	public virtual APIResponse getResponse() {
		return null;
	}
		
	public void setRequestURL(string url) {
		this.requestURL = url;
	}

	// to accommodate APIRequest which accepts typed request parameters
	public void setData (Dictionary < string, object > dict) {
		foreach (KeyValuePair<string, object> kvp in dict) {
			setRequestParameter(kvp.Key, kvp.Value);
		}
	}

	public string getRequestURL(){
		return this.requestURL;
	}
	
	public void setRequestParameter(string key, object value) {
		// Dictionary.Add throws on a duplicate key, so each parameter can be set only once per
		// request.
		requestParameters.Add (key, value);
	}

	public Dictionary < string, object > getRequestParameters(){
		return this.requestParameters;
	}


}
