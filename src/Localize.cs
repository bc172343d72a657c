using System;
using System.Linq.Expressions;

/// <summary>
/// Gives the text of a message key; the keys are the field names of Messages.
/// </summary>
public class Localize {

	public static Localize Instance = new Localize();

	public string GetTextValue(string key) {
		return (string)typeof(Messages).GetField(key).GetValue(null);
	}

	public static string GetMemberName<T>(Expression<Func<T>> member) {
		return ((MemberExpression)member.Body).Member.Name;
	}
}
