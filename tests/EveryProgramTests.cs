/*
 * Defines the xUnit tests that every instrument form runs. Each derived class gives its base size
 * and, by name, the handlers and menu-item fields these tests reach through Harness reflection.
 * Every test starts with a fresh data folder, default settings and empty maps, so a second form
 * shown in the same test sees only what the first one stored. Zoom, lock and position are checked
 * by disposing one form and showing another.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Utility;
using Xunit;

/// <summary>
/// The jobs that every program has, each through that program's own handlers: zoom, lock,
/// position, exit and evaluation.
/// </summary>
public abstract class EveryProgramTests<T> where T : Form, new()
{
	/// <summary>
	/// xUnit builds a new instance for each test, so this runs once before every test and no test
	/// sees another's files, settings or map values.
	/// </summary>
	protected EveryProgramTests()
	{
		Harness.NewDataFolder();
	}

	protected abstract Size BaseSize { get; }
	protected abstract string WheelHandler { get; }
	protected abstract string KeyHandler { get; }
	protected abstract string DeactivateHandler { get; }
	protected abstract string ExitHandler { get; }
	protected abstract string EvaluationHandler { get; }
	protected abstract string LockItem { get; }
	protected abstract string ResetItem { get; }

	/// <summary>
	/// Gives the expected form size at the current zoom, rounding each side. At 1.015 a 320 by 320
	/// base becomes 324.8, which rounds to 325 by 325.
	/// </summary>
	private Size Zoomed(T form)
	{
		double zoom = Harness.Face(form).ZoomScale;
		return new Size((int)Math.Round(BaseSize.Width * zoom), (int)Math.Round(BaseSize.Height * zoom));
	}

	[Fact]
	public void ZoomFollowsWheelAndKeysIsSavedAndResets()
	{
		using (T form = Harness.Show<T>())
		{
			Assert.Equal(BaseSize, form.Size);
			Harness.Wheel(form, WheelHandler, 120);
			Harness.Key(form, KeyHandler, Keys.Add);
			// One wheel notch and one Add key each raise the zoom by 0.0075, taking it from 1 to
			// 1.015. Subtract then takes one step back to 1.0075.
			Assert.Equal(1.015, Harness.Face(form).ZoomScale, 6);
			Assert.Equal(Zoomed(form), form.Size);
			Harness.Key(form, KeyHandler, Keys.Subtract);
			Assert.Equal(1.0075, Harness.Face(form).ZoomScale, 6);
		}
		// A new form in the same data folder starts at the zoom the first form reached, and the
		// reset item brings it back to the base size.
		using (T form = Harness.Show<T>())
		{
			Assert.Equal(1.0075, Harness.Face(form).ZoomScale, 6);
			Harness.Item(form, ResetItem).PerformClick();
			Assert.Equal(BaseSize, form.Size);
		}
	}

	[Fact]
	public void LockItemStopsTheWheelZoomIsSavedAndRestored()
	{
		using (T form = Harness.Show<T>())
		{
			Harness.Item(form, LockItem).PerformClick();
			Harness.Wheel(form, WheelHandler, 120);
			Assert.Equal(BaseSize, form.Size);
			// Deactivate is raised before the form is disposed, because the second form must start
			// with the lock item checked.
			Harness.Raise(form, DeactivateHandler);
		}
		using (T form = Harness.Show<T>())
		{
			Assert.True(Harness.Item(form, LockItem).Checked);
			Harness.Wheel(form, WheelHandler, -120);
			Assert.Equal(BaseSize, form.Size);
			Harness.Item(form, LockItem).PerformClick();
			Harness.Wheel(form, WheelHandler, -120);
			// Once unlocked, one notch down moves the zoom from 1 to 0.9925.
			Assert.Equal(0.9925, Harness.Face(form).ZoomScale, 6);
		}
	}

	[Fact]
	public void PositionIsSavedOnDeactivateAndRestoredOnStart()
	{
		using (T form = Harness.Show<T>())
		{
			form.Location = new Point(37, 41);
			Harness.Raise(form, DeactivateHandler);
		}
		using (T form = Harness.Show<T>())
		{
			Assert.Equal(new Point(37, 41), form.Location);
		}
	}

	[Fact]
	public void ExitClosesTheInstrument()
	{
		// There is no using block here: the exit handler is expected to dispose the form itself.
		T form = Harness.Show<T>();
		Harness.Raise(form, ExitHandler);
		Assert.True(form.IsDisposed);
	}

	[Fact]
	public void UnlicensedFaceHidesWhenTheEvaluationEnds()
	{
		using (T form = Harness.Show<T>())
		{
			Assert.False(InstrumentSettings.instrumentLicensed);
			Assert.True(Harness.Face(form).Visible);
			Harness.Raise(form, EvaluationHandler);
			Assert.False(Harness.Face(form).Visible);
		}
	}
}
