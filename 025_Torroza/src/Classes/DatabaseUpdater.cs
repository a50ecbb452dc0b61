using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Torroza.Assets.Languages;
using Torroza.Controls.RoutesManager.ViewModels;
using Torroza.Database.Helpers;
using Torroza.Import.Classes;
using Torroza.Import.Models;
using Torroza.Models.Reads;
using Torroza.Models.Routes;
using Torroza.Terminals.WindowsMobile.Classes;
using Torroza.Terminals.WindowsMobile.Models;
using Torroza.ViewModels;
namespace Torroza.Classes
{
    /// <summary>
    /// Klasa zawiera działania dla aktualizacji danych wewnątrz bazy.
    /// Po wczytaniu danych z terminala uruchamiany jest proces aktualizacji.
    /// w atrybutach przechowywane są dodatkowe dane,
    /// zdefiniowane metody są związane z aktualizowaniem bazy danych danymi z terminala.
    /// </summary>
    public class DatabaseUpdater : IDisposable
    {
        /// <summary>
        /// Obiekt klasy <see cref="Objects"/>
        /// przechowuje dane, które są dodawane do bazy.
        /// </summary>
        private Objects _objectsToAdd;
        /// <summary>
        /// Lista przechowuje ewentualne błędy, które pojawiły się podczas procesu dodawania danych.
        /// </summary>
        private List<Exception> _workExceptions;
        /// <summary>
        /// Action przekazany w konstruktorze,
        /// wykonywany jako ostatnia rzecz po zakończeniu aktualizacji bazy, przekazywana lista błędów.
        /// </summary>
        private Action<List<Exception>> _workFinishedAction;
        /// <summary>
        /// Obiekt reprezentuje wątek, na którym wykonywany jest proces aktualizacji bazy.
        /// </summary>
        private BackgroundWorker _worker;
        /// <summary>
        /// Obiekt reprezentujący przeczytane dane z terminala.
        /// </summary>
        private IRoute _buildings;
        /// <summary>
        /// Aktualny model głównego okna.
        /// </summary>
        private MainWindowViewModel _viewModel;

        /// <summary>
        /// Główny kokstruktor klasy.
        /// </summary>
        /// <param name="buildings">Obiekt reprezentujący przeczytane dane z terminala.</param>
        /// <param name="onDataLoadFinished">Funkcja wykonywana po zakończeniu wczytywania danych.</param>
        /// <param name="viewModel">Obiekt widoku głównego okna.</param>
        public DatabaseUpdater(IRoute buildings, Action<List<Exception>> onDataLoadFinished, MainWindowViewModel viewModel)
        {
            _viewModel = viewModel;
            _buildings = buildings;
            _workFinishedAction = onDataLoadFinished;
            _workExceptions = new List<Exception>();
            _worker = new BackgroundWorker();
            _worker.DoWork += WorkerDoWork;
            _worker.RunWorkerCompleted += WorkerCompleted;
        }

        /// <summary>
        /// Metoda uruchamia wątek dla procesu aktualizacji bazy.
        /// </summary>
        public void RunWorker()
        {
            _worker.RunWorkerAsync(_buildings);
        }

        /// <summary>
        /// Akcja wykonywana jest wewnątrz wątku z uruchomioną akcją.
        /// <para>
        /// W pierwszej kolejności, uruchamiany jest proces dodawania danych z terminala. W pierwszej kolejności
        /// deklarowane są listy pomocnicze, po czym za ich pomocą aktualizowane są dane tras.
        /// </para>
        /// <para>
        /// Na początku przypisywana jest lista <see cref="Inkasent.Models.Routes.IRouteAddressNode">trasa-punkt adresowy</see>.
        /// Następnie przypisana jest lista z pomocniczym obiektem dotyczącym <see cref="Inkasent.Database.Helpers.PartialAddressNodeData">danych budynku</see>.
        /// Kolejno zadeklarowana jest lista stringów by trzymać nazwy odczytanych tras.
        /// Za pomocą tej listy, tworzona jest duża ilość domyślnych grup dla tras.
        /// Następnie grupowane i porównywane sa budynki odczytane z terminala i z bazy po nazwie.
        /// Dzięki temu utworzona jest lista budynków faktycznie przeczytanych z terminala, których nie
        /// ma w bazie, po czym mogą być dodane do bazy.
        /// Na samym końcu dodawane są grupy dla tras.
        /// Kolejno, na podstawie wartości w budynkach odszukiwane są odpowiadające im relację
        /// trasa-budynek lub system tworzy je na potrzeby dodania.
        /// Dodatkowo, obecnym budynkom, których nazwa wystąpiła w terminalu przypisywane są nowo utworzone
        /// grupy, ewentualnie przypisywana jest też grupa domyślna.
        /// Jeśli lista budynków przeczytanych z terminala nie jest pustą, to na jej podstawie odczytywanie są
        /// <see cref="Inkasent.Models.Routes.IMeasurementPoint">punkty pomiarowe</see>.
        /// Następnie dodawane sa wyciągnięte punkty pomiarowe z odczytami. Na samym końcu
        /// numery liczników przypisanych do odczytanych punktów pomiarowych aktualizowane są w bazie.
        /// </para>
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WorkerDoWork(object sender, DoWorkEventArgs e)
        {
            var route = (IRoute)e.Argument;
            if (route != null && _viewModel != null)
            {
                // The using block disposes _objectsToAdd once the import finishes. Everything
                // staged here has to be handed to AddModelsSet and UpdateWatermeterNumbers inside
                // this block.
                using (_objectsToAdd = new Objects())
                {
                    try
                    {
                        // Failures are collected in _workExceptions rather than rethrown, so one
                        // bad route does not stop the buildings and reads from being staged.
                        _objectsToAdd.Routes.Add(route);
                    }
                    catch (Exception exc)
                    {
                        _workExceptions.Add(exc);
                    }

                    var list = route.Buildings
                        .Select(build => new { Building = build, RouteName = route.Name })
                        .ToList();

                    var buildingsFromTerminal = list.Select(bul => new PartialAddressNodeData
                    {
                        Name = bul.Building.AddressNode.Name,
                        Parent = bul.Building.AddressNode.Parent,
                        Childrens = bul.Building.AddressNode.Childrens,
                        Type = bul.Building.AddressNode.Type,
                        MeasurementPoints = bul.Building.AddressNode.MeasurementPoints,
                        Comment = bul.Building.AddressNode.Comment,
                        Owner = bul.Building.AddressNode.Owner,
                        RouteAddressNode = bul.Building.AddressNode.RouteAddressNode
                    }).ToList();

                    // This is a left anti-join on name against stored nodes of AddressNodeType_Id
                    // 3. Only terminal buildings whose name has no match in the database are kept.
                    // Duplicate names from the terminal pass through as separate entries.
                    var buildingsToAdd = (from par in buildingsFromTerminal
                                          join
                                              db in _viewModel.CurrentModelsSet.AddressNode.Where(x => x.AddressNodeType_Id == 3)
                                              on par.Name equals db.Name into fromDb
                                          where !fromDb.Any()
                                          select par).ToList();

                    // This group is created unconditionally and gets its name from the current
                    // date, e.g. the "TerminalBaseDay" text followed by today's short date.
                    // Buildings without a named parent are attached to it.
                    var defaultGroupNode = CreateGroupNode("");
                    // Buildings with no parent contribute "", and CreateGroupNode turns that into
                    // the same dated name. Distinct removes repeats, so each parent name yields
                    // one new group node.
                    var groupNames = buildingsToAdd.Select(u => { return u.Parent != null ? u.Parent.Name : ""; }).Distinct().ToList();
                    var parentNodes = groupNames.Select(CreateGroupNode).ToList();

                    buildingsToAdd.ForEach(x =>
                    {
                        if (x.Parent == null || string.IsNullOrEmpty(x.Parent.Name))
                        {
                            x.Parent = defaultGroupNode;
                            return;
                        }
                        // First cannot fail here, because parentNodes was built from exactly these
                        // parent names. The building is moved off its terminal parent and onto a
                        // freshly created group.
                        x.Parent = parentNodes.First(p => p.Name == x.Parent.Name);
                    });

                    if (buildingsToAdd.Any())
                    {
                        _objectsToAdd.AddressNodes.AddRange(buildingsToAdd);
                    }

                    // The key is the pair (building name, route name). A building is linked to
                    // this route only when that pair does not already exist in AddressNodeRoute.
                    var routeAddressNodesFromTerminal = (from key1 in list
                                                           join key2 in _viewModel.CurrentModelsSet.AddressNodeRoute
                                                           on new { key1.Building.AddressNode.Name, RouteName = route.Name } equals new { key2.AddressNode.Name, RouteName = key2.Route.Name } into fromDb
                                                           where !fromDb.Any()
                                                           select key1).ToList();

                    if (routeAddressNodesFromTerminal.Any())
                    {
                        // GetBuilding swaps in the staged building when one exists, so the new
                        // link points at the object that will be inserted rather than at the
                        // terminal copy.
                        var result = routeAddressNodesFromTerminal.Select(x => new RouteAddressNode(x.Building.Route, GetBuilding(x.Building.AddressNode, buildingsToAdd), x.Building.OrderNumer));
                        _objectsToAdd.RouteAddressNodes.AddRange(result);
                    }

                    var measurementPoints = new List<IMeasurementPoint>();
                    // Points are collected from the whole subtree of every building, not only the
                    // ones being added. This is because readings on existing buildings must be
                    // imported as well.
                    list.ForEach(bul => measurementPoints.AddRange(GetMeasurementPointsFromNode(bul.Building.AddressNode)));
                    if (measurementPoints.Any())
                    {
                        // This runs after buildingsToAdd has been re-parented, so points are
                        // pointed at the staged objects or at stored rows. If a building is in
                        // neither, its AddressNode becomes null.
                        SetMeasurementPointsBuildings(buildingsToAdd, measurementPoints);
                    }

                    _objectsToAdd.MeasurementPoints.AddRange(measurementPoints);

                    var readList = measurementPoints.SelectMany(x => x.Reads).ToList();
                    readList.ForEach(read =>
                    {
                        try
                        {
                            // Each read is added separately, so one failing read is recorded and
                            // the rest are still staged.
                            _objectsToAdd.Reads.Add(read);
                        }
                        catch (Exception exc1)
                        {
                            _workExceptions.Add(exc1);
                        }
                    });

                    _viewModel.CurrentModelsSet.AddModelsSet(_objectsToAdd);
                    // This must run after AddModelsSet and before the using block ends, because it
                    // reads Routes from the same Objects instance.
                    UpdateWatermeterNumbers(_objectsToAdd);
                }
            }
        }

        /// <summary>
        /// Metoda zwraca obiekt budynku, pobierając go z listy danych budynków lub bazy.
        /// </summary>
        /// <param name="addressNode">Obiekt budynku przechowujący informację ogólne.</param>
        /// <param name="buildingsToAdd">Lista danych budynków z terminala.</param>
        /// <returns>Zwraca obiekt adresu punktu.</returns>
        private IAddressNode GetBuilding(IAddressNode addressNode, IEnumerable<PartialAddressNodeData> buildingsToAdd)
        {
            var partialAddressNodeDatas = buildingsToAdd.ToList();
            // buildingsToAdd is enumerated on the line above before this null check, so a null
            // argument throws there instead of reaching the database fallback.
            if (buildingsToAdd == null || !partialAddressNodeDatas.Any())
            {
                // With no new buildings, the match comes from stored nodes of AddressNodeType_Id 3
                // by name only. The result is null when none exists.
                return _viewModel.CurrentModelsSet.AddressNode.FirstOrDefault(e => e.AddressNodeType_Id == 3 && e.Name == addressNode.Name);
            }

            // The match needs both name and type to be equal. Otherwise the stored building with the
            // same name is returned, or the terminal node itself when none exists.
            var childInList = partialAddressNodeDatas.FirstOrDefault(e => e.Name == addressNode.Name && e.Type == addressNode.Type);

            if (childInList != null)
            {
                return childInList;
            }

            return _viewModel.CurrentModelsSet.AddressNode.FirstOrDefault(e => e.AddressNodeType_Id == 3 && e.Name == addressNode.Name) ?? addressNode;
        }

        /// <summary>
        /// Metoda ustawia budynki punktów pomiarowych.
        /// </summary>
        /// <param name="buildingsToAdd">Lista budynków do dodania do bazy danych.</param>
        /// <param name="measurementPointsToAdd">Punkty pomiarowe do dodania do bazy danych.</param>
        private void SetMeasurementPointsBuildings(IEnumerable<PartialAddressNodeData> buildingsToAdd, List<IMeasurementPoint> measurementPointsToAdd)
        {
            measurementPointsToAdd.ForEach(elem =>
            {
                if (elem.AddressNode.Type.Equals(AddressNodeTypes.Building))
                {
                    // A staged building takes precedence over a stored one with the same name.
                    var parentInList = buildingsToAdd.FirstOrDefault(e => e.Name == elem.AddressNode.Name && e.Type == AddressNodeTypes.Building);
                    if (parentInList != null)
                    {
                        elem.AddressNode = parentInList;
                    }
                    else
                    {
                        elem.AddressNode = _viewModel.CurrentModelsSet.AddressNode.FirstOrDefault(e => e.AddressNodeType_Id == 3 && e.Name == elem.AddressNode.Name);
                    }
                }
                else
                {
                    // The point hangs below a non-building node, so the walk goes up the parent
                    // chain to the first building ancestor and replaces it.
                    SetMeasurementPointParentBuilding(elem.AddressNode, buildingsToAdd.ToList());
                }
            });
        }

        /// <summary>
        /// Metoda ustawia nowe budynki dla punktów pomiarowych.
        /// </summary>
        /// <param name="addressNode">Obiekt budynku przechowujący informację ogólne.</param>
        /// <param name="buildingsToAdd">Lista budynków do dodania do bazy danych.</param>
        private void SetMeasurementPointParentBuilding(IAddressNode addressNode, IEnumerable<PartialAddressNodeData> buildingsToAdd)
        {
            // Recursion stops at a null node or at the root. Points with no building ancestor are
            // left as they are.
            if (addressNode == null)
            {
                return;
            }
            if (addressNode.Parent == null)
            {
                return;
            }

            var partialAddressNodeData = buildingsToAdd.ToList();

            if (addressNode.Parent.Type.Equals(AddressNodeTypes.Building))
            {
                var parentInList = partialAddressNodeData.FirstOrDefault(e => e.Name == addressNode.Parent.Name && e.Type == AddressNodeTypes.Building);
                if (parentInList == null)
                {
                    addressNode.Parent = _viewModel.CurrentModelsSet.AddressNode.FirstOrDefault(e => e.AddressNodeType_Id == 3 && e.Name == addressNode.Parent.Name);
                }
                else
                {
                    addressNode.Parent = parentInList;
                }
            }
            else
            {
                SetMeasurementPointParentBuilding(addressNode.Parent, partialAddressNodeData);
            }
        }

        /// <summary>
        /// Metoda pobiera punkty pomiarowe z odpowiedniego budynku.
        /// </summary>
        /// <param name="addressNode">Punkt adresowy z którego budynku pobrane są punkty pomiarowe.</param>
        /// <returns>Zwraca listę punktów odczytanych z terminala.</returns>
        private IEnumerable<IMeasurementPoint> GetMeasurementPointsFromNode(IAddressNode addressNode)
        {
            var resultList = new List<IMeasurementPoint>();
            // Depth first: points from child nodes come before this node's own points. Childrens
            // must not be null, or ToList throws.
            addressNode.Childrens.ToList().ForEach(elem => resultList.AddRange(GetMeasurementPointsFromNode(elem)));

            if (addressNode.MeasurementPoints != null && addressNode.MeasurementPoints.Count > 0)
            {
                resultList.AddRange(addressNode.MeasurementPoints);
            }

            return resultList;
        }

        /// <summary>
        /// Metoda tworzy obiekty grup-budynków dla odczytanych tras.
        /// </summary>
        /// <param name="name">Nazwa przypisywana do grupy.</param>
        /// <returns>Zwraca obiekt punktu adresowego - grupy.</returns>
        private IAddressNode CreateGroupNode(string name)
        {
            var buildingName = name;
            if (string.IsNullOrEmpty(buildingName))
            {
                buildingName = $"{LanguageManager.Current.GetString("TerminalBaseDay", false)} {DateTime.Now.Date:d}";
            }

            return new AddressNode { Name = buildingName, Type = AddressNodeTypes.Group };
        }

        /// <summary>
        /// Metoda odpowiedzialna za aktualizację numerów liczników.
        /// </summary>
        /// <param name="dataFromTerminal">Obiekt <see cref="Objects"/> przechowujący dane do dodania do bazy.</param>
        private void UpdateWatermeterNumbers(Objects dataFromTerminal)
        {
            var pointsToUpdate = new List<Terminals.WindowsMobile.Models.MeasurementPoint>();

            dataFromTerminal.Routes.ToList().ForEach(r =>
            {
                r.GetAllAddressNodes().ToList().ForEach(a =>
                {
                    // Only points of the terminal MeasurementPoint type are considered. Points of
                    // other IMeasurementPoint implementations are skipped.
                    a.MeasurementPoints?.OfType<Terminals.WindowsMobile.Models.MeasurementPoint>().ToList().ForEach(pointsToUpdate.Add);
                });
            });

            // A point is sent for update only when the terminal flagged a
            // WatermeterNumberNotEquals inconsistency. DeviceType_Id and RadioNumber identify it,
            // and MeterNumber carries the new value.
            var modifyList = pointsToUpdate.Where(e => e.Errors.Any(x => x.Inconsistency == WatermeterNumberInconsistency.WatermeterNumberNotEquals))
                .Select(e => new PartialMeasurementPointData
                {
                    DeviceType_Id = (int)e.Type,
                    RadioNumber = (int)e.RadioNumber,
                    MeterNumber = e.MeterNumber
                });

            _viewModel.CurrentModelsSet.ModifyManyMeasurementPoints(modifyList);
            // Saving happens here, once for the whole import, after the meter number changes are
            // applied.
            _viewModel.CurrentModelsSet.SaveUpdatedData();
        }

        /// <summary>
        /// Metoda uruchamiana po zakończeniu aktualizacji bazy danych.
        /// Sprawdzane są wystąpione ewentualne błędy.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (_workFinishedAction != null)
            {
                // An exception thrown out of WorkerDoWork replaces the collected list. Errors
                // gathered before it are not reported.
                if (e.Error != null)
                {
                    _workFinishedAction(new List<Exception> { e.Error });
                }
                else
                {
                    // The fallback covers Dispose having nulled the list before completion.
                    _workFinishedAction(_workExceptions ?? new List<Exception>());
                }
            }
        }

        /// <summary>
        /// Metoda jest odpowiedzialna za zwolnienie zajmowanych zasobów przy zamykaniu wątku.
        /// </summary>
        public void Dispose()
        {
            // Dispose only unhooks references. A worker still running keeps its handlers attached
            // to the disposed BackgroundWorker.
            if (_worker != null)
            {
                _worker.Dispose();
                _worker = null;
            }
            _viewModel = null;
            _buildings = null;
            _workFinishedAction = null;
            _workExceptions = null;
        }
    }
}
