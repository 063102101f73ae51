/*
 * Builds the about page's three-row layout in code.
 */
namespace Torrilor
{
    using BraroVel;
    using Xamarin.Forms;

    public partial class AppAboutPage : ContentPage
    {
        private BottomBarView bottomView;

        /// <summary>
        /// Transparent buttons laid over the phone and support labels make that text tappable.
        /// </summary>
        private void InitializeComponent()
        {
            FormattedString CreateText(string text)
            {
                var formatted = new FormattedString();
                formatted.Spans.Add(new Span { Text = text, LineHeight = 1.5 });
                return formatted;
            }

            T CreateAboutLabel<T>(string text) where T : Label, new()
            {
                var label = new T();
                label.SetDynamicResource(VisualElement.StyleProperty, "AboutLabel");
                label.FormattedText = CreateText(text);
                return label;
            }

            Label CreateParagraph(string text)
            {
                var paragraph = CreateAboutLabel<Label>(text);
                paragraph.Margin = new Thickness(0, 5, 0, 0);
                return paragraph;
            }

            AcLabel CreateHeading(string text, string description)
            {
                var heading = new AcLabel { Text = text };
                heading.SetValue(AcLabel.ContentDescriptionProperty, description);
                heading.SetDynamicResource(VisualElement.StyleProperty, "AboutLabel");
                heading.FontAttributes = FontAttributes.Bold;
                heading.Margin = new Thickness(0, 15, 0, 0);
                return heading;
            }

            Grid CreateTwoColumnGrid()
            {
                var grid = new Grid();
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                return grid;
            }

            Grid CreateBulletRow(Label item)
            {
                var grid = CreateTwoColumnGrid();
                var bullet = CreateAboutLabel<Label>("•");
                bullet.HorizontalOptions = LayoutOptions.Center;
                Grid.SetColumn(bullet, 0);
                grid.Children.Add(bullet);
                Grid.SetColumn(item, 1);
                grid.Children.Add(item);
                return grid;
            }

            Title = "Om";
            this.SetDynamicResource(VisualElement.BackgroundColorProperty, "BackgroundColor");
            NavigationPage.SetHasNavigationBar(this, false);

            var rootGrid = new Grid();
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(80) });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(52) });

            var topBannerView = new TopBannerView();
            Grid.SetRow(topBannerView, 0);
            rootGrid.Children.Add(topBannerView);

            var scrollView = new ScrollView
            {
                Margin = new Thickness(0),
                Padding = new Thickness(20)
            };
            Grid.SetRow(scrollView, 1);

            var stackLayout = new StackLayout();

            var head = new AcLabel { Text = "Välkommen till\n1177 Vårdguiden" };
            head.SetValue(AcLabel.ContentDescriptionProperty, "Välkommen till\n1177 Vårdguiden, Rubrik.");
            head.FontSize = 30;
            head.FontAttributes = FontAttributes.Bold;
            head.SetDynamicResource(Label.TextColorProperty, "TextColor");
            stackLayout.Children.Add(head);

            stackLayout.Children.Add(CreateAboutLabel<AcLabel>("I 1177 Vårdguidens app får du tillgång till 1177.se, 1177 Vårdguidens e-tjänster och 1177 Vårdguiden på telefon. Här kan du få information, inspiration, e-tjänster och sjukvårdsrådgivning."));

            stackLayout.Children.Add(CreateHeading("Vad kan du göra i appen?", "Vad kan du göra i appen? Rubrik"));

            stackLayout.Children.Add(CreateParagraph("Tjänster du kan använda utan att logga in med BankID eller Freja eID Plus:"));

            stackLayout.Children.Add(CreateBulletRow(CreateAboutLabel<AcLabel>("1177.se där du kan läsa om sjukdomar, behandlingar, regler och rättigheter och hitta kontaktuppgifter till vårdmottagningar.")));
            stackLayout.Children.Add(CreateBulletRow(CreateAboutLabel<AcLabel>("Ring 1177 för att få sjukvårdsrådgivning, öppet dygnet runt. Om du är i utlandet ringer du")));

            var phoneGrid = CreateTwoColumnGrid();
            var phoneLabel = CreateAboutLabel<AcLabel>("+46 771-11 77 00");
            phoneLabel.SetDynamicResource(Label.TextColorProperty, "EditTextColor");
            Grid.SetColumn(phoneLabel, 1);
            phoneGrid.Children.Add(phoneLabel);
            var phoneButton = new AcButton
            {
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.Fill
            };
            Grid.SetColumn(phoneButton, 1);
            phoneButton.Clicked += International_Call_Click;
            phoneButton.SetValue(AcButton.ContentDescriptionProperty, "+46 771-11 77 00");
            phoneGrid.Children.Add(phoneButton);
            stackLayout.Children.Add(phoneGrid);

            stackLayout.Children.Add(CreateParagraph("Exempel på tjänster du kan använda när du loggat in med BankID eller Freja eID Plus:"));

            stackLayout.Children.Add(CreateBulletRow(CreateAboutLabel<Label>("Läs din journal")));
            stackLayout.Children.Add(CreateBulletRow(CreateAboutLabel<Label>("Se aktuella och uthämtade recept")));
            stackLayout.Children.Add(CreateBulletRow(CreateAboutLabel<Label>("Boka, omboka eller avboka tid")));
            stackLayout.Children.Add(CreateBulletRow(CreateAboutLabel<Label>("Be om förnyat recept")));
            stackLayout.Children.Add(CreateBulletRow(CreateAboutLabel<Label>("Se information om ditt högkostnadsskydd")));

            stackLayout.Children.Add(CreateParagraph("Notera att när du väljer en tjänst som kräver inloggning så fungerar det endast att logga in med \"BankID\" eller \"Freja eID Plus\". Det går inte att logga in med alternativen \"Telia e-legitimation\" eller \"Foreign eID\"."));

            stackLayout.Children.Add(CreateHeading("Logga alltid ut när du är klar", "Logga alltid ut när du är klar, Rubrik"));

            stackLayout.Children.Add(CreateParagraph("Kom ihåg att alltid logga ut när du inte längre ska använda e-tjänsterna. Du kan både välja \"logga ut\" högst upp till höger i e-tjänsterna eller logga ut i appen. Du blir automatiskt utloggad när du stänger ner appen."));

            stackLayout.Children.Add(CreateHeading("Support", "Support, Rubrik"));

            stackLayout.Children.Add(CreateParagraph("Har du frågor om eller synpunkter?"));

            var supportGrid = new Grid();
            var supportLabel = CreateAboutLabel<Label>("Kontakta supporten");
            supportLabel.SetDynamicResource(Label.TextColorProperty, "EditTextColor");
            supportGrid.Children.Add(supportLabel);
            var supportButton = new AcButton
            {
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.Fill
            };
            supportButton.Clicked += Support_Click;
            supportButton.SetValue(AcButton.ContentDescriptionProperty, "Kontakta supporten");
            supportGrid.Children.Add(supportButton);
            stackLayout.Children.Add(supportGrid);

            stackLayout.Children.Add(new FavoritesAboutView());

            var versionLabel = new Label { Text = "Version 1.0.14" };
            versionLabel.SetDynamicResource(VisualElement.StyleProperty, "AboutLabel");
            versionLabel.FontAttributes = FontAttributes.Bold;
            versionLabel.Margin = new Thickness(0, 15, 0, 0);
            stackLayout.Children.Add(versionLabel);

            scrollView.Content = stackLayout;
            rootGrid.Children.Add(scrollView);

            bottomView = new BottomBarView();
            if (bottomView.StyleId == null)
            {
                bottomView.StyleId = "bottomView";
            }
            Grid.SetRow(bottomView, 2);
            rootGrid.Children.Add(bottomView);

            Content = rootGrid;
        }
    }
}
