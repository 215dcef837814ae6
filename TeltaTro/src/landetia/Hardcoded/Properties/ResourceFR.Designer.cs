namespace landetia.Hardcoded.Properties {
    /// <summary>
    ///   Une classe de ressource fortement typée destinée, entre autres, à la consultation des chaînes localisées.
    /// </summary>
    // Cette classe a été générée automatiquement par la classe StronglyTypedResourceBuilder
    // à l'aide d'un outil tel que ResGen ou Visual Studio.
    // Pour ajouter ou supprimer un membre, modifiez votre fichier .ResX, puis réexécutez ResGen
    // avec l'option /str ou régénérez votre projet VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ResourceFR {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ResourceFR() {
        }
        
        /// <summary>
        ///   Retourne l'instance ResourceManager mise en cache utilisée par cette classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("landetia.Hardcoded.Properties.ResourceFR", typeof(ResourceFR).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Remplace la propriété CurrentUICulture du thread actuel pour toutes
        ///   les recherches de ressources à l'aide de cette classe de ressource fortement typée.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Projection.
        /// </summary>
        internal static string CoreChooseProjectionTitle {
            get {
                return ResourceManager.GetString("CoreChooseProjectionTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le catalogue de plans ne prend pas en charge les opérations d&apos;insertion et de suppression.
        /// </summary>
        internal static string CoreERR_MAPCATALOG_INSERTDELETENOTSUPPORTED {
            get {
                return ResourceManager.GetString("CoreERR_MAPCATALOG_INSERTDELETENOTSUPPORTED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le catalogue de plans ne peut pas être modifié.
        /// </summary>
        internal static string CoreERR_MAPCATALOG_READONLY {
            get {
                return ResourceManager.GetString("CoreERR_MAPCATALOG_READONLY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à TeltaTro Pro n&apos;a pu ouvrir le catalogue de plans {0} car la couche « norme » ne contient pas de représentation pour le champ nommé « DESCRIPTION ».
        /// </summary>
        internal static string CoreERR_SRV_FDO_LOADFAIL1 {
            get {
                return ResourceManager.GetString("CoreERR_SRV_FDO_LOADFAIL1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à TeltaTro Pro n&apos;a pu ouvrir le catalogue de plans {0} car la couche « norme » ne contient pas de représentation pour le champ nommé « ID ».
        /// </summary>
        internal static string CoreERR_SRV_FDO_LOADFAIL2 {
            get {
                return ResourceManager.GetString("CoreERR_SRV_FDO_LOADFAIL2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à TeltaTro Pro n&apos;a pu ouvrir le catalogue de plans {0} car la couche « norme » ne contient pas de représentation pour le champ nommé « LABELNAME ».
        /// </summary>
        internal static string CoreERR_SRV_FDO_LOADFAIL3 {
            get {
                return ResourceManager.GetString("CoreERR_SRV_FDO_LOADFAIL3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à TeltaTro Pro n&apos;a pu ouvrir le catalogue de plans {0} car la couche « norme » ne contient pas de représentation pour le champ nommé « FILENAME ».
        /// </summary>
        internal static string CoreERR_SRV_FDO_LOADFAIL4 {
            get {
                return ResourceManager.GetString("CoreERR_SRV_FDO_LOADFAIL4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Ouvrir fichiers.
        /// </summary>
        internal static string CoreOpenFilesDropDown {
            get {
                return ResourceManager.GetString("CoreOpenFilesDropDown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Ne pas prendre en compte les objets de type géographie non pris en charge..
        /// </summary>
        internal static string CoreOverrideUnsupportedGeom {
            get {
                return ResourceManager.GetString("CoreOverrideUnsupportedGeom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Sélectionner une base de données SQLite.
        /// </summary>
        internal static string CoreSelect_SQLiteDb {
            get {
                return ResourceManager.GetString("CoreSelect_SQLiteDb", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Sélectionner un type de base de données SQLite.
        /// </summary>
        internal static string CoreSQLite_Type {
            get {
                return ResourceManager.GetString("CoreSQLite_Type", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Fonctionnalités relatives à l&apos;accès aux données.
        /// </summary>
        internal static string CoreSrv_Fdo {
            get {
                return ResourceManager.GetString("CoreSrv_Fdo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Une table portant ce nom est déjà ouverte dans cette session.
        /// </summary>
        internal static string DBMS_OpenMultiple_AlreadyOpen_Label {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_AlreadyOpen_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Cache.
        /// </summary>
        internal static string DBMS_OpenMultiple_Cache_Button_Label {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Cache_Button_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Fournir un accès en cache mémoire de façon à ne pas lire dans la base de données pour chaque action..
        /// </summary>
        internal static string DBMS_OpenMultiple_Cache_Button_ToolTip {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Cache_Button_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Options en utilisation : {0} {1} {2}.
        /// </summary>
        internal static string DBMS_OpenMultiple_Common_Options_ToolTip {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Common_Options_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Options.
        /// </summary>
        internal static string DBMS_OpenMultiple_Common_Panel_Label {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Common_Panel_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Des options sont pré-positionnées dans votre clé dbms_default.klc. Cliquer sur ce bouton pour visualiser.
        /// </summary>
        internal static string DBMS_OpenMultiple_Customized_Label {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Customized_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Création d&apos;un lien vers table.
        /// </summary>
        internal static string DBMS_OpenMultiple_Customized_Link {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Customized_Link", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à En temps réel avec cache activé.
        /// </summary>
        internal static string DBMS_OpenMultiple_Customized_LiveCache {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Customized_LiveCache", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à En temps réel avec cache désactivé.
        /// </summary>
        internal static string DBMS_OpenMultiple_Customized_LiveNoCache {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Customized_LiveNoCache", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Création d&apos;un lien vers table. Mode dynamique avec Auto-Rafraichissement Activé + Cachee..
        /// </summary>
        internal static string DBMS_OpenMultiple_Customized_Msg {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Customized_Msg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Des options sont pré-positionnées dans votre clé dbms_default.klc, cochées avec un * : {0} {1} {2}.
        /// </summary>
        internal static string DBMS_OpenMultiple_Customized_Options_Msg {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Customized_Options_Msg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Lecture seule.
        /// </summary>
        internal static string DBMS_OpenMultiple_Customized_ReadOnly {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Customized_ReadOnly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Base de données.
        /// </summary>
        internal static string DBMS_OpenMultiple_Database {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Database", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Il y a déjà des tables portant ce nom qui sont déjà ouvertes. Souhaitez-vous continuer et ouvrir des tables en double?.
        /// </summary>
        internal static string DBMS_OpenMultiple_DistinctTables_Msg {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_DistinctTables_Msg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Nom des tables actuellement ouvertes.
        /// </summary>
        internal static string DBMS_OpenMultiple_DistinctTables_Title {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_DistinctTables_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Filtrer.
        /// </summary>
        internal static string DBMS_OpenMultiple_Filter_Button_Label {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Filter_Button_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Sélectionnez une chaîne complète puis cliquez sur ce bouton pour obtenir une liste de tables et vues commençant par cette chaine..
        /// </summary>
        internal static string DBMS_OpenMultiple_Filter_Button_Tooltip {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Filter_Button_Tooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Dossier.
        /// </summary>
        internal static string DBMS_OpenMultiple_Folder {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Folder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Dossier.
        /// </summary>
        internal static string DBMS_OpenMultiple_Folder_Button_Label {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Folder_Button_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Toutes les tables seront placées dans un même dossier qui apparaîtra dans l&apos;onglet des Assistants..
        /// </summary>
        internal static string DBMS_OpenMultiple_Folder_Button_Label_Tooltip {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Folder_Button_Label_Tooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Les tables seront ajoutées dans un dossier dans l&apos;onglet Assistant.
        /// </summary>
        internal static string DBMS_OpenMultiple_Folder_Button_ToolTip {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Folder_Button_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Lien.
        /// </summary>
        internal static string DBMS_OpenMultiple_Link_Button_Label {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Link_Button_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Ouvre la table comme un lien vers la table distante. Il n&apos;y a pas d&apos;accès en lecture depuis les base de données non spatiales..
        /// </summary>
        internal static string DBMS_OpenMultiple_Link_Button_ToolTip {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Link_Button_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Dynamique.
        /// </summary>
        internal static string DBMS_OpenMultiple_Live_Button_Label {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Live_Button_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Nécessite une connexion active pour la table. Permet de visualiser les données au fur et à mesure que les changements sont effectués par d&apos;autres utilisateurs..
        /// </summary>
        internal static string DBMS_OpenMultiple_Live_Button_ToolTip {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Live_Button_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Non sélectionné.
        /// </summary>
        internal static string DBMS_OpenMultiple_Not_Checked {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Not_Checked", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Aucun préreglage détecté..
        /// </summary>
        internal static string DBMS_OpenMultiple_Not_Customized {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Not_Customized", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Ouvrir tables.
        /// </summary>
        internal static string DBMS_OpenMultiple_Open_Table {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Open_Table", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Options.
        /// </summary>
        internal static string DBMS_OpenMultiple_Options_Button_Label {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Options_Button_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Modifie les options courantes de catalog.klc relatives à l&apos;ensemble des tables..
        /// </summary>
        internal static string DBMS_OpenMultiple_Options_Button_Tooltip {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Options_Button_Tooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Ecraser une table d&apos;un catalogue tab.
        /// </summary>
        internal static string DBMS_OpenMultiple_Overwrite_Label {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Overwrite_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Une ou plusieurs tables sont déjà ouvertes dans la session. Souhaitez-vous les ouvrir à nouveau, activant ainsi toutes les fenêtres de carte ou de données en cours?.
        /// </summary>
        internal static string DBMS_OpenMultiple_OverwriteTabFiles {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_OverwriteTabFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Demander pour style.
        /// </summary>
        internal static string DBMS_OpenMultiple_PromptForStyle {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_PromptForStyle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Lecture Seule.
        /// </summary>
        internal static string DBMS_OpenMultiple_ReadOnly_Button_Label {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_ReadOnly_Button_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Ouverture en lecture seule pour toutes les tables dans la liste.
        /// </summary>
        internal static string DBMS_OpenMultiple_ReadOnly_Button_ToolTip {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_ReadOnly_Button_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Schéma.
        /// </summary>
        internal static string DBMS_OpenMultiple_Schema {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Schema", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Tout sélectionner.
        /// </summary>
        internal static string DBMS_OpenMultiple_SelectAll_Button_Label {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_SelectAll_Button_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Tout sélectionner.
        /// </summary>
        internal static string DBMS_OpenMultiple_SelectAll_Button_Tooltip {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_SelectAll_Button_Tooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Préréglages détectés.
        /// </summary>
        internal static string DBMS_OpenMultiple_StatusItem_Customized_Tooltip {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_StatusItem_Customized_Tooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Nombre de tables listées.
        /// </summary>
        internal static string DBMS_OpenMultiple_StatusItem_NumberOfTables_Tooltip {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_StatusItem_NumberOfTables_Tooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Nombre d&apos;éléments sélectionnés.
        /// </summary>
        internal static string DBMS_OpenMultiple_StatusItem_Selected_Tooltip {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_StatusItem_Selected_Tooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Changer.
        /// </summary>
        internal static string DBMS_OpenMultiple_Style_Button_Label {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Style_Button_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Choix du style de carte de toutes les cartes / fenêtres créées. Si la table contient une représentation de style, une question supplémentaire vous sera posée..
        /// </summary>
        internal static string DBMS_OpenMultiple_Style_Button_Tooltip {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Style_Button_Tooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Une ou plusieurs de ces tables sont déjà ouvertes dans la session. Souhaitez-vous les ouvrir à nouveau, activant ainsi toutes les fenêtres de carte ou de données en cours?.
        /// </summary>
        internal static string DBMS_OpenMultiple_TabFilesAlreadyOpen {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_TabFilesAlreadyOpen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à table sélectionnée.
        /// </summary>
        internal static string DBMS_OpenMultiple_Table_Checked_Label {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Table_Checked_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Un préréglage est détecté, il sera appliqué à l&apos;ouverture de la table dans votre clé dbms_default.klc.
        /// </summary>
        internal static string DBMS_OpenMultiple_Table_Customized_Label {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Table_Customized_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à table de la liste.
        /// </summary>
        internal static string DBMS_OpenMultiple_Table_Listed_Label {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Table_Listed_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à tables sélectionnées.
        /// </summary>
        internal static string DBMS_OpenMultiple_Tables_Checked_Label {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Tables_Checked_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à {0} préréglages ont été détectés dans votre clé dbms_default.klc et seront appliqués lors de l&apos;ouverture.
        /// </summary>
        internal static string DBMS_OpenMultiple_Tables_Customized_Label {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Tables_Customized_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à tables dans la liste.
        /// </summary>
        internal static string DBMS_OpenMultiple_Tables_Listed_Label {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Tables_Listed_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Ouverture Multiple Tables.
        /// </summary>
        internal static string DBMS_OpenMultiple_Title {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Connexion.
        /// </summary>
        internal static string DBMS_OpenMultiple_Top_Panel_Label {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_Top_Panel_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Tout dé-sélectionner.
        /// </summary>
        internal static string DBMS_OpenMultiple_UnSelectAll_Button_Label {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_UnSelectAll_Button_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Automatique.
        /// </summary>
        internal static string DBMS_OpenMultiple_View_Automatic {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_View_Automatic", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Structure.
        /// </summary>
        internal static string DBMS_OpenMultiple_View_Browser {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_View_Browser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Carte courante.
        /// </summary>
        internal static string DBMS_OpenMultiple_View_CurrentMapper {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_View_CurrentMapper", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Affichage.
        /// </summary>
        internal static string DBMS_OpenMultiple_View_Label {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_View_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Ce panneau permet d&apos;afficher ou de masquer d&apos;autres zones de cette fenêtre..
        /// </summary>
        internal static string DBMS_OpenMultiple_View_Label_Tooltip {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_View_Label_Tooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Nouvelle carte.
        /// </summary>
        internal static string DBMS_OpenMultiple_View_NewMapper {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_View_NewMapper", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Sans Affichage - sauf boite de dialogue.
        /// </summary>
        internal static string DBMS_OpenMultiple_View_NoView {
            get {
                return ResourceManager.GetString("DBMS_OpenMultiple_View_NoView", resourceCulture);
            }
        }
    }
}
