/*
 * Builds a movable, pinnable window whose title, width, label and button captions come from
 * TunerManager's native getters, each passed through ModTranslation. The three first-row buttons
 * add their native button value to the multiplier through TunerManager.Add; the second-row button
 * resets it.
 */
using Mafi;
using Mafi.Collections;
using Mafi.Core.IdsCore;
using Mafi.Unity.UiToolkit.Component;
using Mafi.Unity.UiToolkit.Library;

namespace VehicleTuner.Windows;

/// <summary>
/// Main window for vehicle capacity tuning.
/// Buttons and labels are loaded from VehicleTunerNative.dll at runtime.
/// </summary>
public class TunerWindow : Window
{
    private readonly TunerManager _manager;

    public TunerWindow(TunerManager manager) : base(ModTranslation.Loc(manager.GetTitle()))
    {
        _manager = manager;

        // Width comes in pixels from native code; height follows the content.
        WindowSize(_manager.GetWidth().px(), Px.Auto)
            .MakeMovable()
            .EnablePinning();
        LeftHeaderButtons.RemoveFromHierarchy();

        this.AlignItemsStart();
        BuildContent();
    }

    private void BuildContent()
    {
        var column = new Column();
        column.Gap(2.pt());

        // Title label
        column.Add(new Mafi.Unity.UiToolkit.Library.Title(ModTranslation.Loc(_manager.GetLabelText(0))));

        // First button row
        var row1 = new Row(2.pt());
        row1.Padding(2.pt(), 1.pt());
        row1.AlignItemsCenter();

        // Caption index and value index match, so button 0 applies value 0, and the value is read
        // at click time, not at build time.
        var btn1 = new ButtonText(Button.General, ModTranslation.Loc(_manager.GetButtonText(0)));
        // Add throws when the property was never set, which happens if Setup did not run.
        btn1.OnClick(() => _manager.Add(_manager.GetButtonValue(0)));
        btn1.FlexGrow(1f);
        row1.Add(btn1);

        var btn2 = new ButtonText(Button.General, ModTranslation.Loc(_manager.GetButtonText(1)));
        btn2.OnClick(() => _manager.Add(_manager.GetButtonValue(1)));
        btn2.FlexGrow(1f);
        row1.Add(btn2);

        var btn3 = new ButtonText(Button.General, ModTranslation.Loc(_manager.GetButtonText(2)));
        btn3.OnClick(() => _manager.Add(_manager.GetButtonValue(2)));
        btn3.FlexGrow(1f);
        row1.Add(btn3);

        column.Add(row1);

        // Second button row
        var row2 = new Row(2.pt());
        row2.Padding(2.pt(), 1.pt());
        row2.AlignItemsCenter();

        var btn4 = new ButtonText(Button.General, ModTranslation.Loc(_manager.GetButtonText(3)));
        // Index 3 supplies only a caption; reset uses no button value and also clears the
        // modifier.
        btn4.OnClick(() => _manager.ResetMultiplier());
        btn4.FlexGrow(1f);
        row2.Add(btn4);

        column.Add(row2);

        this.Add(column);
    }
}
