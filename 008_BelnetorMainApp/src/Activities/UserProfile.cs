/*
 * Holds one communication profile entry for display: fixed id, label and list position, plus an
 * IsSelected flag that notifies listeners only when its value changes.
 */
using ZallaRen.Common.Extensions;
using ZallaRen.Settings2;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Modules.ProfileManagement;
using CommunityToolkit.Mvvm.ComponentModel;

namespace Belnetor.MainApp.Activities;

public sealed class UserProfile : ObservableObject
{
	private bool m_isSelected;

	public UserProfile(Guid id, string name, int index)
	{
		this.Id = id;
		this.Name = name;
		this.Index = index;
	}

	public Guid Id { get; }

	public string Name { get; }

	public int Index { get; }

	public bool IsSelected
	{
		get => this.m_isSelected;
		set => this.SetProperty(ref this.m_isSelected, value);
	}
}
