/*
 * Token kinds for formula code, and a provider that looks up tooltips for identifiers and
 * validates them, giving an error message through an out parameter.
 */
using ZallaRen.Common.Entities;
using System;
using System.Windows;

namespace ZallaRen.WpfClient.Modules.FormulaLanguage {
	public enum CodeTokenType {
		Call,
		Identifier,
		Number,
		Comment,
		Keyword,
		Revision,
		Operator
	}

	public interface IToolTipForIdentifierProvider {

		String LookupToolTip(String identifier);

		Boolean IsValid(String identifier, out String errorMessage);
	}
}
