/*
 * UIScreen that writes a location description into its label.
 */
using UnityEngine;

public class HomeScreen : UIScreen {
    [SerializeField] private UILabel _descriptionLabel;

    public void SetLocationDescription(string description) {
        _descriptionLabel.text = description;
    }
}
